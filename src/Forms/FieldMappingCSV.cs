/*
 * Lets the user pair each column of an import file with a destination field of the package's
 * entity type, in a grid bound to the DataTable dtMappings. The constructor reads the file's
 * headers into one table row per column and collects the entity's field descriptors into a sorted
 * name list, a hashtable of ACTField keyed by display name, and address and phone key tables. It
 * then either loads a saved map CSV over the table or fills empty destinations by matching names.
 * The buttons auto-match, clear, reload or save the map, or create new destination fields and
 * register them in the same lookup tables. Grid edits keep any destination value on at most one
 * row. Saving refuses to write while any chosen destination is missing from the known list, marks
 * those rows and keeps the dialog open.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils.Menu;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.ACT;
using Act.Framework;
using Act.Framework.Roles;
using Act.Framework.Users;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.ComponentModel;
using EVLEVAN.DataBoss.Packages;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace EVLEVAN.DataBoss.Forms
{
    /// <summary>
    /// Dialog that pairs each import column with a destination field. dtMappings is the grid's data
    /// source, and the code reaches the row of a grid row handle through the view's GetDataRow, so a
    /// sorted view still edits the row it shows.
    /// </summary>
    public class FieldMappingCSV : DevExpress.XtraEditors.XtraForm
    {


        #region Member Variables

        /// <summary>
        /// Framework session set once by the constructor; it is the source of field descriptors,
        /// address and phone type tables, the current user's role, and the target of field
        /// creation.
        /// </summary>
        Act.Framework.ActFramework ACTFM;
        /// <summary>
        /// Supplies the CSV reader whose Headers become the grid rows, the EntityType that picks
        /// which descriptors load, and CSVFileLocation and MapFile, which are joined by plain
        /// string concatenation into the map file path, so the location must already end with a
        /// path separator.
        /// </summary>
        internal ImportPackage importPackage;
        private List<ACTField> listSourceFields;
        /// <summary>
        /// Display names of every destination field, duplicates included. It is sorted once at
        /// load, but names added by CreateNewFields are appended unsorted. SaveMapFile lowercases
        /// it to test whether a chosen destination exists, and buttonCreateNewField_Click uses a
        /// case-sensitive Contains on it.
        /// </summary>
        private List<string> listDestinationFields;
        /// <summary>
        /// Display name to ACTField. When two descriptors share a display name, only the first one
        /// is stored. SaveMapFile reads AliasName from here, and ACTFieldCreation receives this
        /// table.
        /// </summary>
        private System.Collections.Hashtable htDestinationFields;
        /// <summary>
        /// Maps a key formatted from an address type name and a column name to the display name of
        /// the existing field. CreateNewACTField looks a row's address key up here to reuse a field
        /// instead of creating one.
        /// </summary>
        private System.Collections.Hashtable htDestinationAddressFields;
        /// <summary>
        /// Type table from AddressTypes.GetAddressTypes, indexed by a descriptor's
        /// AssociatedColumnValue or a new field's Ref_TypeID to get the type name used in address
        /// keys. It is reloaded after field creation so that new type IDs resolve.
        /// </summary>
        private System.Collections.Hashtable htDestinationAddressTypes;
        /// <summary>
        /// Same role as the address key table, for phone fields; filled from descriptors at load
        /// and from Ref_TypeName matches after creation.
        /// </summary>
        private System.Collections.Hashtable htDestinationPhoneFields;
        /// <summary>
        /// Phone counterpart of the address type table, reloaded after field creation for the same
        /// reason.
        /// </summary>
        private System.Collections.Hashtable htDestinationPhoneTypes;
        private string sGUID = string.Empty;
        private string sConfigPath = string.Empty;
        /// <summary>
        /// Supplies GetCorrectedString, used to test a loaded map cell for emptiness, and
        /// StripIllegalFieldnameChars, used to clean the name of a field about to be created.
        /// </summary>
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();
        private int rowCount;
        private bool bNoMapCreated;
        private bool bProgessBarActive;
        /// <summary>
        /// Grid data source with one row per import column. LoadMapFile replaces it with a new
        /// table. Indexes into its Rows are table positions, so code that starts from a grid handle
        /// converts it with GetDataRow and IndexOf first.
        /// </summary>
        private DataTable dtMappings;
        ProgressForm pForm;
        /// <summary>
        /// Either empty or the prefix box text followed by a fixed separator. MateFields and
        /// CreateNewFields both recompute it, and CreateNewACTField reads it, so a field name built
        /// during CreateNewFields uses the prefix set at the start of that call.
        /// </summary>
        string prefix;

        /// <summary>
        /// Container that owns defaultLookAndFeel and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton buttonSave;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraGrid.GridControl gridControl_Mapping;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_Mapping;
        private DevExpress.XtraGrid.Columns.GridColumn colSource;
        private DevExpress.XtraGrid.Columns.GridColumn colDestination;
        /// <summary>
        /// Editor of the destination column. Its items are the destination display names, and
        /// MateFields matches import column names against these items, not against
        /// listDestinationFields.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboACTFields;
        private DevExpress.XtraEditors.SimpleButton buttonCreateRemainingFields;
        private DevExpress.XtraEditors.SimpleButton buttonCreateNewField;
        private DevExpress.XtraEditors.SimpleButton buttonRemoveMappedField;
        private DevExpress.XtraEditors.SimpleButton buttonRemoveAllMappedFields;
        private DevExpress.XtraEditors.SimpleButton buttonAutoMap;
        private DevExpress.XtraEditors.SimpleButton buttonLoadMap;
        private DevExpress.XtraGrid.Columns.GridColumn colDestAlias;
        private DevExpress.XtraEditors.LabelControl labelImportType;
        private DevExpress.XtraEditors.SimpleButton buttonSaveMap;
        /// <summary>
        /// Prefix typed by the user, limited to three characters by the designer, which is
        /// prepended to the names of matched and newly created fields.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textFieldPrefix;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// Combo with four fixed items. Its Closed handler copies the chosen value into the focused
        /// row.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryComboBoxCase;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;

        #endregion Member Variables



        #region Constructor

        /// <summary>
        /// The order of calls matters: InitializeComponent must run first because LoadSourceFields
        /// binds the grid and LoadDestinationFields fills comboACTFields, and the destination items
        /// must exist before MateFields compares names against them.
        /// </summary>
        internal FieldMappingCSV(Act.Framework.ActFramework actFM, ImportPackage importpackage)
        {
            InitializeComponent();

            // Assign passed-in vars to those being tracked
            this.ACTFM = actFM;
            this.importPackage = importpackage;

            // Load source and destination fields
            LoadSourceFields();
            LoadDestinationFields();
            // If a saved map exists, it replaces the table built from the headers. Otherwise names
            // are matched automatically, using an empty prefix because the prefix box starts
            // blank.
            if (System.IO.File.Exists(this.importPackage.CSVFileLocation + this.importPackage.MapFile))
            {
                LoadMapFile();
            }
            else
            {
                this.MateFields("");
            }
            if (this.bProgessBarActive)
            {
                bProgessBarActive = false;
                pForm.UpdateProgressBar(10, false);
                Application.DoEvents();
                this.DestroyProgressForm();
            }
            // The single-field create button starts disabled. FocusedRowChanged turns it on only
            // for rows whose checked column is empty.
            buttonCreateNewField.Enabled = false;
        }

        #endregion Constructor




        #region Load Fields (Source and Destination)

        /// <summary>
        /// Builds a fresh three-column table and adds one row per header, in header order. Each row
        /// gets only the header text; the other cells start as DBNull, whose ToString is an empty
        /// string, which is how later checks see a row as unmapped. For example, headers {"Name",
        /// "Phone"} give two rows with blank destinations.
        /// </summary>
        private void LoadSourceFields()
        {
            // Load the fields to map to destination
            this.dtMappings = new System.Data.DataTable();
            this.dtMappings.Columns.Add(Module.v<string>(723931995));
            this.dtMappings.Columns.Add(Module.w<string>(-253648957));
            this.dtMappings.Columns.Add(Module.w<string>(-621933566));
            // Accepts the empty schema only; the rows added below stay in the Added state.
            dtMappings.AcceptChanges();
            string[] fields = this.importPackage.CSVReader.Headers;
            for (int i = 0; i < fields.Length; i++)
            {
                string sSourceField = fields[i];
                DataRow drNewMapping = this.dtMappings.NewRow();
                drNewMapping[Module.w<string>(-1966749842)] = sSourceField;
                this.dtMappings.Rows.Add(drNewMapping);
            }

            // Binds the grid to this table; LoadMapFile may later rebind it to the table read from
            // disk.
            this.gridControl_Mapping.DataSource = this.dtMappings;
        }

        /// <summary>
        /// Rebuilds every destination lookup from the descriptors of the package's entity type.
        /// Each case runs the same steps: load that type's address and phone type tables, then, for
        /// each descriptor, register any address or phone key and build an ACTField. An entity type
        /// not listed leaves the list, the combo and the key tables empty and the type tables
        /// unset.
        /// </summary>
        private void LoadDestinationFields()
        {


            #region Build hash tables for field manipulations
            this.listDestinationFields = new List<string>();
            this.htDestinationFields = new System.Collections.Hashtable();
            this.htDestinationAddressFields = new System.Collections.Hashtable();
            this.htDestinationPhoneFields = new System.Collections.Hashtable();

            // Clears the combo so that a refill does not stack duplicate items on top of the old
            // ones.
            this.comboACTFields.Items.Clear();
            #endregion Build hash tables for field manipulations

            #region Load Contact Fields

            // Load the fields that can be mapped to, from the base entity
            RecordType entityType = this.importPackage.EntityType;
            // Precondition for every case below: each address or phone descriptor's
            // AssociatedColumnValue must be a key of the type table, because the Hashtable indexer
            // returns null for a missing key and the ToString call on it would throw.
            switch (entityType)
            {
                case RecordType.Contact:
                    {
                        // Type tables for contacts; they must be loaded before the loop, because
                        // building the keys indexes into them.
                        this.htDestinationAddressTypes = AddressTypes.GetAddressTypes(this.ACTFM, RecordType.Contact);
                        this.htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(this.ACTFM, RecordType.Contact);

                        Act.Framework.Contacts.ContactManager mgr = ACTFM.Contacts;
                        Act.Framework.Contacts.ContactFieldDescriptor[] idArray =
                            mgr.GetContactFieldDescriptors();
                        for (int i = 0; i < idArray.Length; i++)
                        {
                            Act.Framework.Contacts.ContactFieldDescriptor cd = idArray[i];

                            #region Build address/phone fields and hashtables

                            // The TableName of the associated data decides whether the descriptor
                            // also goes into the address or the phone key table. ColumnID,
                            // TableName and ColumnName also feed the ACTField built below.
                            AssociatedFieldData associatedField = TypeColumData.GetAssociatedColumnID(cd);
                            if (associatedField.TableName == Module.w<string>(1035514429))
                            {
                                // The key combines the type name and the column name. When several
                                // descriptors give the same key, the first display name is kept.
                                string key = string.Format(Module.u<string>(-1360166640),
                                    this.htDestinationAddressTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationAddressFields.ContainsKey(key))
                                    this.htDestinationAddressFields.Add(key, cd.DisplayName);
                            }
                            if (associatedField.TableName == Module.y<string>(-1351869163))
                            {
                                string key = string.Format(Module.v<string>(1454776379),
                                    this.htDestinationPhoneTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationPhoneFields.ContainsKey(key))
                                    htDestinationPhoneFields.Add(key, cd.DisplayName);
                            }

                            #endregion Build address/phone fields and hashtables

                            ACTField field = new ACTField();
                            field.Ref_TypeID = associatedField.ColumnID;
                            // The real column is the associated table name and column name joined
                            // by a fixed separator string.
                            field.Ref_RealColumn = associatedField.TableName + Module.v<string>(475531453) + associatedField.ColumnName;
                            field.ColumnID = associatedField.ColumnID;
                            field.AliasName = cd.Alias;
                            field.DisplayName = cd.DisplayName;
                            field.Table = cd.TableName;
                            field.Column = cd.ColumnName;
                            field.IsReadOnly = cd.IsReadOnly;
                            // The list takes every display name, duplicates included, while the
                            // hashtable below keeps only the first field for each name.
                            this.listDestinationFields.Add(field.DisplayName);

                            // Add key to denote the full field
                            if (!htDestinationFields.ContainsKey(field.DisplayName))
                                this.htDestinationFields.Add(field.DisplayName, field);
                        }
                        break;
                    }

                // Same steps as the contact case, driven by company descriptors and company type
                // tables.
                case RecordType.Company:
                    {
                        this.htDestinationAddressTypes = AddressTypes.GetAddressTypes(this.ACTFM, RecordType.Company);
                        this.htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(this.ACTFM, RecordType.Company);

                        Act.Framework.Companies.CompanyManager mgr = ACTFM.Companies;
                        Act.Framework.Companies.CompanyFieldDescriptor[] idArray =
                            mgr.GetCompanyFieldDescriptors();
                        for (int i = 0; i < idArray.Length; i++)
                        {
                            Act.Framework.Companies.CompanyFieldDescriptor cd = idArray[i];

                            #region Build address/phone fields and hashtables

                            AssociatedFieldData associatedField = TypeColumData.GetAssociatedColumnID(cd);
                            if (associatedField.TableName == Module.v<string>(1263630122))
                            {
                                string key = string.Format(Module.v<string>(1454776379),
                                    this.htDestinationAddressTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationAddressFields.ContainsKey(key))
                                    this.htDestinationAddressFields.Add(key, cd.DisplayName);
                            }
                            if (associatedField.TableName == Module.y<string>(-1351869163))
                            {
                                string key = string.Format(Module.t<string>(-1146900973),
                                    this.htDestinationPhoneTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationPhoneFields.ContainsKey(key))
                                    htDestinationPhoneFields.Add(key, cd.DisplayName);
                            }

                            #endregion Build address/phone fields and hashtables

                            ACTField field = new ACTField();
                            field.Ref_TypeID = associatedField.ColumnID;
                            field.Ref_RealColumn = associatedField.TableName + Module.u<string>(-308610074) + associatedField.ColumnName;
                            field.ColumnID = associatedField.ColumnID;
                            field.AliasName = cd.Alias;
                            field.DisplayName = cd.DisplayName;
                            field.Table = cd.TableName;
                            field.Column = cd.ColumnName;
                            field.IsReadOnly = cd.IsReadOnly;
                            this.listDestinationFields.Add(field.DisplayName);

                            // Add key to denote the full field
                            if (!htDestinationFields.ContainsKey(field.DisplayName))
                                this.htDestinationFields.Add(field.DisplayName, field);
                        }
                        break;
                    }

                // Same steps again for groups, with group descriptors.
                case RecordType.Group:
                    {
                        this.htDestinationAddressTypes = AddressTypes.GetAddressTypes(this.ACTFM, RecordType.Group);
                        this.htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(this.ACTFM, RecordType.Group);

                        Act.Framework.Groups.GroupManager mgr = ACTFM.Groups;
                        Act.Framework.Groups.GroupFieldDescriptor[] idArray =
                            mgr.GetGroupFieldDescriptors();
                        for (int i = 0; i < idArray.Length; i++)
                        {
                            Act.Framework.Groups.GroupFieldDescriptor cd = idArray[i];

                            #region Build address/phone fields and hashtables

                            AssociatedFieldData associatedField = TypeColumData.GetAssociatedColumnID(cd);
                            if (associatedField.TableName == Module.w<string>(1035514429))
                            {
                                string key = string.Format(Module.t<string>(-1146900973),
                                    this.htDestinationAddressTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationAddressFields.ContainsKey(key))
                                    this.htDestinationAddressFields.Add(key, cd.DisplayName);
                            }
                            if (associatedField.TableName == Module.u<string>(66665282))
                            {
                                string key = string.Format(Module.y<string>(366762175),
                                    this.htDestinationPhoneTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationPhoneFields.ContainsKey(key))
                                    htDestinationPhoneFields.Add(key, cd.DisplayName);
                            }

                            #endregion Build address/phone fields and hashtables

                            ACTField field = new ACTField();
                            field.Ref_TypeID = associatedField.ColumnID;
                            field.Ref_RealColumn = associatedField.TableName + Module.t<string>(-1353404011) + associatedField.ColumnName;
                            field.ColumnID = associatedField.ColumnID;
                            field.AliasName = cd.Alias;
                            field.DisplayName = cd.DisplayName;
                            field.Table = cd.TableName;
                            field.Column = cd.ColumnName;
                            field.IsReadOnly = cd.IsReadOnly;
                            this.listDestinationFields.Add(field.DisplayName);

                            // Add key to denote the full field
                            if (!htDestinationFields.ContainsKey(field.DisplayName))
                                this.htDestinationFields.Add(field.DisplayName, field);
                        }
                        break;

                    }

                // Opportunities expose mutable-entity descriptors, which are read through the
                // opportunity manager.
                case RecordType.Opportunity:
                    {
                        this.htDestinationAddressTypes = AddressTypes.GetAddressTypes(this.ACTFM, RecordType.Opportunity);
                        this.htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(this.ACTFM, RecordType.Opportunity);

                        #region Mutable Entity Fields

                        Act.Framework.Opportunities.OpportunityManager mgr = ACTFM.Opportunities;
                        Act.Framework.MutableEntities.MutableEntityFieldDescriptor[] idArray =
                            mgr.GetMutableEntityFieldDescriptors();
                        for (int i = 0; i < idArray.Length; i++)
                        {
                            Act.Framework.MutableEntities.MutableEntityFieldDescriptor cd = idArray[i];
                            AssociatedFieldData associatedField = TypeColumData.GetAssociatedColumnID(cd);

                            if (associatedField.TableName == Module.y<string>(-162419248))
                            {
                                string key = string.Format(Module.y<string>(366762175),
                                    this.htDestinationAddressTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationAddressFields.ContainsKey(key))
                                    this.htDestinationAddressFields.Add(key, cd.DisplayName);
                            }
                            if (associatedField.TableName == Module.u<string>(66665282))
                            {
                                string key = string.Format(Module.t<string>(-1146900973),
                                    this.htDestinationPhoneTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationPhoneFields.ContainsKey(key))
                                    htDestinationPhoneFields.Add(key, cd.DisplayName);
                            }

                            ACTField field = new ACTField();
                            field.Ref_TypeID = associatedField.ColumnID;
                            field.Ref_RealColumn = associatedField.TableName + Module.v<string>(475531453) + associatedField.ColumnName;
                            field.ColumnID = associatedField.ColumnID;
                            field.AliasName = cd.Alias;
                            field.DisplayName = cd.DisplayName;
                            field.Table = cd.TableName;
                            field.Column = cd.ColumnName;
                            field.IsReadOnly = cd.IsReadOnly;
                            this.listDestinationFields.Add(field.DisplayName);

                            // Add key to denote the full field
                            if (!htDestinationFields.ContainsKey(field.DisplayName))
                                this.htDestinationFields.Add(field.DisplayName, field);
                        }
                        #endregion Mutable Entity Fields

                        break;
                    }

                // Product fields are the mutable-entity descriptors of the product manager's
                // OpportunityProductManager, with type tables loaded for the Product record type.
                case RecordType.Product:
                    {
                        this.htDestinationAddressTypes = AddressTypes.GetAddressTypes(this.ACTFM, RecordType.Product);
                        this.htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(this.ACTFM, RecordType.Product);

                        // Product fields of an opportunity
                        Act.Framework.Opportunities.ProductManager pmgr = ACTFM.Products;
                        Act.Framework.MutableEntities.MutableEntityFieldDescriptor[] pidArray =
                            pmgr.OpportunityProductManager.GetMutableEntityFieldDescriptors();
                        for (int i = 0; i < pidArray.Length; i++)
                        {
                            Act.Framework.MutableEntities.MutableEntityFieldDescriptor cd = pidArray[i];
                            AssociatedFieldData associatedField = TypeColumData.GetAssociatedColumnID(cd);

                            if (associatedField.TableName == Module.t<string>(1963772132))
                            {
                                string key = string.Format(Module.v<string>(1454776379),
                                    this.htDestinationAddressTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationAddressFields.ContainsKey(key))
                                    this.htDestinationAddressFields.Add(key, cd.DisplayName);
                            }
                            if (associatedField.TableName == Module.v<string>(1983526265))
                            {
                                string key = string.Format(Module.u<string>(-1360166640),
                                    this.htDestinationPhoneTypes[associatedField.AssociatedColumnValue].ToString(), associatedField.ColumnName);
                                if (!htDestinationPhoneFields.ContainsKey(key))
                                    htDestinationPhoneFields.Add(key, cd.DisplayName);
                            }

                            ACTField field = new ACTField();
                            field.Ref_TypeID = associatedField.ColumnID;
                            field.Ref_RealColumn = associatedField.TableName + Module.w<string>(-1437617304) + associatedField.ColumnName;
                            field.ColumnID = associatedField.ColumnID;
                            field.AliasName = cd.Alias;
                            field.DisplayName = cd.DisplayName;
                            field.Table = cd.TableName;
                            field.Column = cd.ColumnName;
                            field.IsReadOnly = cd.IsReadOnly;
                            this.listDestinationFields.Add(field.DisplayName);

                            // Add key to denote the full field
                            if (!htDestinationFields.ContainsKey(field.DisplayName))
                                this.htDestinationFields.Add(field.DisplayName, field);
                        }

                        break;
                    }

            } // end switch


            // Add all the items to the Fields combobox
            this.listDestinationFields.Sort();
            this.comboACTFields.Items.AddRange(this.listDestinationFields.ToArray());

            #endregion Load Contact Fields



        }
        #endregion Load Fields (Source and Destination)

        #region Progress Form
        private void DestroyProgressForm()
        {
            this.pForm.Close();
            this.pForm.Dispose();
        }
        #endregion Progress Form



        #region Mates fields

        private void CreateNewMapFile()
        {
            bNoMapCreated = false;
            System.IO.StreamWriter sw = new System.IO.StreamWriter(string.Format(Module.w<string>(-701921049), this.sConfigPath, this.sGUID));

            try
            {
                sw.WriteLine(Module.t<string>(557768074));

            }
            finally
            {
                sw.Close();
            }
        }



        /// <summary>
        /// Replaces dtMappings with the whole map CSV, ensures the expected columns exist, fills a
        /// default into rows that a parser check finds empty, and rebinds the grid. Any unsaved
        /// grid edits are discarded. The finally block closes the reader even if ReadToEnd throws.
        /// </summary>
        private void LoadMapFile()
        {
            CsvReader mapReader = new CsvReader(this.importPackage.CSVFileLocation + this.importPackage.MapFile);
            try
            {
                this.dtMappings = mapReader.ReadToEnd();
                mapReader.Close();

                // Older maps without the checked column get two new columns, so every existing row
                // starts with both of them empty.
                if (!this.dtMappings.Columns.Contains(Module.y<string>(2081477497)))
                {
                    this.dtMappings.Columns.Add(Module.u<string>(-1545504396));
                    this.dtMappings.Columns.Add(Module.y<string>(2081477497));
                    this.dtMappings.AcceptChanges();
                }
                rowCount = this.dtMappings.Rows.Count;
                System.Collections.IEnumerator myEnumerator = dtMappings.Rows.GetEnumerator();
                System.Data.DataRow dr;

                // Only cell values change inside the loop; no rows are added or removed while the
                // enumerator walks Rows.
                while (myEnumerator.MoveNext())
                {
                    dr = (System.Data.DataRow)myEnumerator.Current;
                    // GetCorrectedString normalises the cell before the comparison, so a row whose
                    // cell comes out as an empty string gets the default value in the other
                    // column.
                    if (this.parser.GetCorrectedString(dr[Module.w<string>(853141944)]) == "")
                        dr[Module.u<string>(1535567798)] = Module.u<string>(-361172281);
                } // end while

                
                // Show it on the grid
                gridControl_Mapping.DataSource = dtMappings;
            }
            finally
            {
                if (mapReader != null)
                    mapReader.Close();
            } // end try
        }

        /// <summary>
        /// Returns false and writes nothing while any chosen destination is unknown; otherwise it
        /// copies each mapped field's alias into the row and writes the whole table to the map
        /// path. The existence test is case-insensitive: a destination of "Company" passes if the
        /// list holds "company" in any case.
        /// </summary>
        private bool SaveMapFile()
        {
            // build a list of the known destination field names
            ArrayList dHeader = new ArrayList();
            // Collects the destinations that are not known fields, so that they can be marked in
            // the grid below.
            ArrayList missingFields = new ArrayList();

            for (int i = 0; i < listDestinationFields.Count; i++)
            {

                // Lowercased copy of the display names, used only for the existence test below.
                dHeader.Add(((string)listDestinationFields[i]).ToLower());
            }

            // put the aliases of the mapped fields into the table, collect unknown fields

            System.Collections.IEnumerator myEnumerator = dtMappings.Rows.GetEnumerator();
            System.Data.DataRow dr;
            string fieldname;
            while (myEnumerator.MoveNext())
            {
                dr = (System.Data.DataRow)myEnumerator.Current;

                // A cell holding DBNull reads as an empty string, so unmapped rows are skipped.
                fieldname = dr[Module.y<string>(-504549034)].ToString();
                if (fieldname != string.Empty)
                {
                    if (dHeader.Contains(fieldname.ToLower()))
                    {
                        dr[Module.t<string>(-1897261545)] = ((EVLEVAN.DataBoss.ACT.ACTField)(htDestinationFields[fieldname])).AliasName;
                    }
                    else
                    {
                        missingFields.Add(fieldname);
                    }
                }
            }

            // mark the unknown fields in the grid and don't save

            if (missingFields.Count > 0)
            {
                // The style handler is attached only after a save finds an unknown field, so the
                // highlight starts after the first failed save.
                this.gridView_Mapping.RowCellStyle += new RowCellStyleEventHandler(this.gridView_ContactMap_RowCellStyle);
                GridColumn destinationColumn = this.gridView_Mapping.Columns[Module.y<string>(-504549034)];
                int j = 0;
                string sValue;

                // Walks the view's rows by handle from 0 to RowCount-1 and appends a fixed suffix
                // to each destination that is in missingFields, then refreshes the view so the new
                // text and style show.
                while (j < this.gridView_Mapping.RowCount)
                {
                    sValue = this.gridView_Mapping.GetRowCellValue(j, destinationColumn).ToString();
                    if (missingFields.Contains(sValue))
                    {
                        this.gridView_Mapping.SetRowCellValue(j, destinationColumn, sValue + Module.t<string>(-1273635170));
                        this.gridView_Mapping.RefreshData();
                    }
                    j++;
                }
                // Warns the user, and the false result tells buttonSave_Click not to close the
                // dialog. CreateNewFields and buttonSaveMap_Click ignore the result and rely on
                // this message alone.
                MessageBox.Show(
                    Module.v<string>(-1857187624),
                    Module.t<string>(-928004825),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Writes every column, including the aliases filled in above, so that a later
            // LoadMapFile reads back the same layout.
            using (CsvWriter mapWriter = new CsvWriter(importPackage.CSVFileLocation + importPackage.MapFile))
            {
                mapWriter.WriteAll(dtMappings);
                mapWriter.Close();
            }
            return true;
        }
        #endregion Mates fields

        #region buttonSave_Click
        /// <summary>
        /// Closes the dialog with OK only after SaveMapFile succeeds. Setting DialogResult on a
        /// modal form closes it, so returning early keeps the form open for corrections.
        /// </summary>
        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            if (this.dtMappings == null)
            {
                MessageBox.Show(
                    Module.u<string>(878305891),
                    Module.v<string>(-1080037196),
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            else
            {
                if (bNoMapCreated)
                    this.CreateNewMapFile();
                if (!SaveMapFile())
                {
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }


        #endregion buttonSave_Click

        #region gridView_ContactMap_RowCellStyle
        /// <summary>
        /// Colours only the cells of the column named by Module.y&lt;string&gt;(624326379), and
        /// only when that cell's display text contains the marker; such cells get BackColor white
        /// and BackColor2 red.
        /// </summary>
        private void gridView_ContactMap_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView viewItem = sender as GridView;

            if (e.Column.FieldName == Module.y<string>(624326379))
            {
                if (viewItem.GetRowCellDisplayText(e.RowHandle, viewItem.Columns[Module.y<string>(624326379)]).Contains(Module.u<string>(-1549484313)))
                {
                    e.Appearance.BackColor = System.Drawing.Color.White;
                    e.Appearance.BackColor2 = System.Drawing.Color.Red;
                }
            }
        }

        #endregion gridView_ContactMap_RowCellStyle

        #region buttonCancel_Click
        /// <summary>
        /// The designer also sets this button's DialogResult to Cancel, so the click closes the
        /// dialog either way.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion buttonCancel_Click

        #region Mate fields on form load (automatic mapping for all that match)

        /// <summary>
        /// Fills only rows whose checked column is empty, so running it again never overwrites a
        /// choice made by hand. Each import column name is compared, ignoring case through ToLower,
        /// with every combo item after the prefix is removed, and the full item text is stored.
        /// Replace removes the prefix wherever it occurs in the item, not only at its start. When
        /// several items match, the last one in combo order wins. For example, with prefix P, the
        /// item "P" + "City" compares as "City" and matches the column "city", and the row receives
        /// "P" + "City".
        /// </summary>
        private void MateFields(String matchValue)
        {

            this.prefix = "";
            if (this.textFieldPrefix.Text != "")
            {
                // A non-empty prefix always carries the fixed separator, both here and in
                // CreateNewFields, so matching and field creation strip and add the same text.
                this.prefix = this.textFieldPrefix.Text + Module.w<string>(-75736861);
            }
            for (int j = 0; j < this.dtMappings.Rows.Count; j++)
            {
                string sFieldName = this.dtMappings.Rows[j][Module.v<string>(723931995)].ToString();
                if (this.dtMappings.Rows[j][Module.v<string>(-1581864440)].ToString() != string.Empty)
                {
                    continue;
                }
                for (int i = 0; i < this.comboACTFields.Items.Count; i++)
                {
                    string sACTFieldName = this.comboACTFields.Items[i].ToString();
                    if (this.prefix != "")
                    {
                        sACTFieldName = sACTFieldName.Replace(this.prefix, "");
                    }
                    if (sFieldName.ToLower() == sACTFieldName.ToLower())
                    {
                        this.dtMappings.Rows[j][Module.u<string>(2096800837)] = this.comboACTFields.Items[i].ToString();
                    }

                }
            }





        }
        
        #endregion Mate fields on form load (automatic mapping for all that match)

        #region Grid change behaviour

        /// <summary>
        /// Keeps a value unique within the edited column: after an edit, every other row that holds
        /// the same string in that column is cleared. For example, if rows 0 and 3 both hold
        /// "Email" and the user sets row 3 to "Email", row 0 becomes empty. Setting a cell to empty
        /// also writes "" into other empty rows, which leaves them unmapped.
        /// </summary>
        private void gridView_ContactMap_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Remove the value from every other row that holds it


            string sFieldname = e.Value.ToString();
            // The edited row's table position, taken from its grid handle and compared with the
            // loop index i below.
            int clickRowHandle = this.dtMappings.Rows.IndexOf(this.gridView_Mapping.GetDataRow(e.RowHandle));

            for (int i = 0; i < this.dtMappings.Rows.Count; i++)
            {
                if (this.dtMappings.Rows[i][e.Column.FieldName].ToString() == sFieldname)
                {
                    // Compares table indexes, the edited row's taken from its grid row handle.
                    if (i != clickRowHandle)
                    {
                        // Writes go to the DataRow directly, not through the view's cell setter.
                        this.dtMappings.Rows[i][e.Column.FieldName] = string.Empty;
                    }
                };
            };



        }
        #endregion Grid change behaviour

        #region Auto creating ACT Fields

        /// <summary>
        /// rowHandle is a table row index: callers pass either an IndexOf result or a loop index.
        /// The method builds an unsaved ACTField from the row's name, type and length cells. If the
        /// row's address or phone key names an existing field, it writes that field's display name
        /// into the row, optionally warns, and sets IsCreated so that a single-field caller stops
        /// there.
        /// </summary>
        private EVLEVAN.DataBoss.ACT.ACTField CreateNewACTField(int rowHandle, bool ShowError)
        {
            // The name is the prefix and the import column text joined by a format string, then
            // cleaned by StripIllegalFieldnameChars.
            string cleanField = parser.StripIllegalFieldnameChars(string.Format(Module.w<string>(-1782583644), this.prefix,
                this.dtMappings.Rows[rowHandle][Module.t<string>(622412740)].ToString()));

            string sAddressType = this.dtMappings.Rows[rowHandle][Module.u<string>(-1809711498)].ToString().Replace(Module.t<string>(791177953), "");
            string sAddressField = this.dtMappings.Rows[rowHandle][Module.u<string>(-1037505562)].ToString();
            // The key is formatted only when the row has an address part. An empty part leaves the
            // key as "", which matches only if such a key was ever registered.
            if (sAddressField != "")
                sAddressField = string.Format(Module.w<string>(286293646), sAddressType, sAddressField);
            string sPhoneType = this.dtMappings.Rows[rowHandle][Module.v<string>(-1261480499)].ToString().Replace(Module.u<string>(-1690787552), "");
            string sPhoneField = this.dtMappings.Rows[rowHandle][Module.t<string>(-2015026795)].ToString();
            if (sPhoneField != "")
                sPhoneField = string.Format(Module.u<string>(-1360166640), sPhoneType, sPhoneField);

            EVLEVAN.DataBoss.ACT.ACTField newField = new EVLEVAN.DataBoss.ACT.ACTField()
            {
                DisplayName = cleanField,
                FieldType = this.dtMappings.Rows[rowHandle][Module.w<string>(-395543432)].ToString(),
                FieldLength = this.dtMappings.Rows[rowHandle][Module.t<string>(197448068)].ToString()
            };

            // The address and phone checks are independent, so a row that matches both gets both
            // cells written and, with ShowError set, two messages.
            if (this.htDestinationAddressFields.ContainsKey(sAddressField))
            {
                this.dtMappings.Rows[rowHandle][Module.t<string>(-598708921)] = this.htDestinationAddressFields[sAddressField];
                if (ShowError)
                    MessageBox.Show(
                        Module.w<string>(554859929),
                        AppInfo.ShortAppName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                newField.IsCreated = true;
            }

            if (this.htDestinationPhoneFields.ContainsKey(sPhoneField))
            {
                this.dtMappings.Rows[rowHandle][Module.u<string>(332784236)] = this.htDestinationPhoneFields[sPhoneField];
                if (ShowError)
                    MessageBox.Show(
                        Module.t<string>(333327142),
                        AppInfo.ShortAppName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                newField.IsCreated = true;
            }

            return newField;
        }

        #endregion Auto creating ACT Fields

        #region Create New Fields for either single or all

        /// <summary>
        /// For each table row whose type cell equals matchFieldType, adds afFieldType with every
        /// occurrence of dataType removed, skipping it if the list already holds it. The added
        /// value does not depend on the row, so a call adds at most one entry. For example,
        /// afFieldType "T1Work" with dataType "T1" adds "Work" once, however many rows match.
        /// </summary>
        private void GetAddressEmailPhoneField(List<string> listToAddTo, string matchFieldType, string afFieldType, string dataType )
        {
            for (int x = 0; x < this.dtMappings.Rows.Count; x++)
            {
                if (this.dtMappings.Rows[x][Module.w<string>(-395543432)].ToString() == matchFieldType)
                {
                    string addrField = afFieldType.Replace(dataType, "");
                    if (!listToAddTo.Contains(addrField))
                    {
                        listToAddTo.Add(addrField);

                    }
                }
            }
        }

        /// <summary>
        /// After a Yes answer, with No as the default button, this sorts the fields to create into
        /// regular, address and phone lists, checks the user's role, creates the fields, registers
        /// the results in every lookup, re-matches names and saves the map. The role check comes
        /// after sorting, so CreateNewACTField may already have written existing field names into
        /// rows even when the user is refused.
        /// </summary>
        private void CreateNewFields(bool bCreateSingleField, String messagetext)
        {
            if (DialogResult.Yes == MessageBox.Show(
                messagetext, Module.t<string>(448537257), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2))
            {
                List<ACTField> listNewACTRegularFields = new List<ACTField>();
                List<string> listNewAddressFields = new List<string>();
                List<string> listNewPhoneFields = new List<string>();
                String mateValue = "";
                String temp = "";
                this.prefix = "";

                if (this.textFieldPrefix.Text != string.Empty)
                {
                    this.prefix = this.textFieldPrefix.Text + Module.w<string>(-75736861);
                }

                // Single mode works on the focused grid row, converted to its table position. If
                // an existing address or phone field was matched instead, the method returns
                // before creating or saving anything.
                if (bCreateSingleField)
                {
                    // Only the selected row
                    EVLEVAN.DataBoss.ACT.ACTField newField = this.CreateNewACTField(this.dtMappings.Rows.IndexOf(this.gridView_Mapping.GetDataRow(this.gridView_Mapping.FocusedRowHandle)), true);
                    if (newField.IsCreated)
                        return;

                    // temp starts as the field type and is replaced by a fixed value for each
                    // prefix the type starts with; a later match overrides an earlier one.
                    // Comparing temp with the first fixed value below routes the field to the
                    // address list, the second routes it to the phone list, and anything else goes
                    // to the regular list.
                    temp = newField.FieldType;
                    if (newField.FieldType.StartsWith(Module.v<string>(-291938527)))
                        temp = Module.t<string>(791177953);
                    if (newField.FieldType.StartsWith(Module.v<string>(-1778036857)))
                        temp = Module.u<string>(-2075262596);
                    if (newField.FieldType.StartsWith(Module.y<string>(503822735)))
                        temp = Module.y<string>(503822735);

                    string fieldType = newField.FieldType;
                    if (temp == Module.y<string>(938549069))
                    {
                        mateValue = newField.FieldType;
                        GetAddressEmailPhoneField(listNewAddressFields, fieldType, newField.FieldType, temp);
                    }
                    else if (temp == Module.w<string>(568336670))
                    {
                        mateValue = newField.FieldType;
                        GetAddressEmailPhoneField(listNewPhoneFields, fieldType, newField.FieldType, temp);
                    }
                    else
                    {
                        listNewACTRegularFields.Add(newField);
                    }
                }
                else
                {

                    // Put all unmapped fields into the lists

                    for (int i = 0; i < this.dtMappings.Rows.Count; i++)
                    {
                        // Bulk mode skips rows that already have a value in the checked column and
                        // passes false, so that no per-row message boxes appear.
                        if (this.dtMappings.Rows[i][Module.w<string>(2039824754)].ToString() != string.Empty)
                            continue;

                        EVLEVAN.DataBoss.ACT.ACTField newField = this.CreateNewACTField(i, false);
                        temp = newField.FieldType;
                        if (newField.FieldType.StartsWith(Module.t<string>(791177953)))
                            temp = Module.u<string>(829671530);
                        if (newField.FieldType.StartsWith(Module.y<string>(-1082110485)))
                            temp = Module.v<string>(-1778036857);
                        if (newField.FieldType.StartsWith(Module.t<string>(218117027)))
                            temp = Module.w<string>(568336670);

                        string fieldType = newField.FieldType;
                        if (temp == Module.u<string>(829671530))
                        {
                            GetAddressEmailPhoneField(listNewAddressFields, fieldType, newField.FieldType, temp);
                        }
                        else if (temp == Module.w<string>(568336670))
                        {
                            GetAddressEmailPhoneField(listNewPhoneFields, fieldType, newField.FieldType, temp);
                        }
                        else
                        {
                            listNewACTRegularFields.Add(newField);
                        }
                    }
                }

                // Carries the three lists and the raw prefix text; the separator is not included
                // here.
                EVLEVAN.DataBoss.ACT.ACTFieldCreationPackage package =
                    new EVLEVAN.DataBoss.ACT.ACTFieldCreationPackage()
                    {
                        NewRegularFields = listNewACTRegularFields,
                        NewAddressFields = listNewAddressFields,
                        NewPhoneFields = listNewPhoneFields,
                        Field_Prefix = this.textFieldPrefix.Text,

                    };

                // The role is compared by its ToString text with one fixed value. Any other role
                // gets the message, and nothing is created or saved.
                String teStr = this.ACTFM.CurrentUser.Role.ToString();
                if (teStr != Module.u<string>(679168603))
                {
                    System.Windows.Forms.MessageBox.Show(Module.v<string>(-1595325761),
                                        Module.v<string>(-749972807),
                                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }

                // The creator is given the entity type and the current display-name table of
                // existing fields.
                EVLEVAN.DataBoss.ACT.ACTFieldCreation package_creator = new EVLEVAN.DataBoss.ACT.ACTFieldCreation(this.ACTFM, this.importPackage.EntityType,
                    this.htDestinationFields, package);
                package_creator.LockACT();
                package_creator.UnLockACT();

                // Type tables are reloaded before the loop below indexes them with the new fields'
                // Ref_TypeID, so that types added by creation resolve.
                this.htDestinationAddressTypes = AddressTypes.GetAddressTypes(this.ACTFM, this.importPackage.EntityType);
                this.htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(this.ACTFM, this.importPackage.EntityType);

                // Every returned field is added to the list and the combo, even if its name
                // already exists; the hashtable keeps only the first field per name. Fields whose
                // Ref_TypeName matches the address or phone value also get a key, built from the
                // type name and Ref_TypeColumn.
                foreach (EVLEVAN.DataBoss.ACT.ACTField field in package_creator.listNewRegularFields)
                {
                    string ss = field.DisplayName;
                    // Add key to denote the full field
                    if (!htDestinationFields.ContainsKey(ss))
                    {
                        htDestinationFields.Add(ss, field);
                    }
                    listDestinationFields.Add(ss);
                    comboACTFields.Items.Add(ss);

                    if (field.Ref_TypeName == Module.t<string>(1963772132))
                    {
                        string addressKey = string.Format(Module.v<string>(1454776379),
                            this.htDestinationAddressTypes[field.Ref_TypeID].ToString(), field.Ref_TypeColumn);
                        if (!htDestinationAddressFields.ContainsKey(addressKey))
                        {
                            htDestinationAddressFields.Add(addressKey, field.DisplayName);
                        }
                    }
                    if (field.Ref_TypeName == Module.t<string>(-839442967))
                    {
                        string phoneKey = string.Format(Module.v<string>(1454776379),
                            this.htDestinationPhoneTypes[field.Ref_TypeID].ToString(), field.Ref_TypeColumn);
                        if (!htDestinationPhoneFields.ContainsKey(phoneKey))
                        {
                            htDestinationPhoneFields.Add(phoneKey, field.DisplayName);
                        }
                    }
                }

                // Keeps the dropdown alphabetical now that items have been appended;
                // listDestinationFields itself stays in append order.
                comboACTFields.Sorted = true;


                // Mate

                MateFields(mateValue);

                // A failed save marks the rows and shows its own message, and the dialog stays
                // open.
                SaveMapFile();
            }
        }
        #endregion Create New Fields for either single or all

        #region buttonCreateNewField_Click
        /// <summary>
        /// Refuses when the focused row already holds a known destination display name, compared
        /// case-sensitively. Otherwise it asks for confirmation and creates that single field.
        /// </summary>
        private void buttonCreateNewField_Click(object sender, System.EventArgs e)
        {
            // Get rowHandle
            int iRowHandle = this.gridView_Mapping.FocusedRowHandle;
            string s = this.gridView_Mapping.GetDataRow(iRowHandle)[Module.v<string>(-2120294774)].ToString();

            if (listDestinationFields.Contains(s))
            {
                MessageBox.Show(
                    String.Format(Module.v<string>(-1229903569), s), AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
            } 
            
            this.CreateNewFields(true, String.Format(Module.v<string>(1477918148), s));
            
        }
        #endregion buttonCreateNewField_Click

        #region buttonCreateRemainingFields_Click
        /// <summary>
        /// Bulk creation over every row whose checked column is empty.
        /// </summary>
        private void buttonCreateRemainingFields_Click(object sender, System.EventArgs e)
        {
            CreateNewFields(false, Module.t<string>(-2124257612));
        }
        #endregion buttonCreateRemainingFields_Click

        #region Focus row changed

        /// <summary>
        /// Negative handles, which do not point to a data row, return early and leave the button as
        /// it was. Otherwise the button is enabled only when the focused row's checked column is
        /// empty.
        /// </summary>
        private void gridView_ContactMap_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (e.FocusedRowHandle < 0)
            {
                return;
            }
            if (this.gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)[Module.w<string>(-621933566)].ToString() == string.Empty)
            {
                this.buttonCreateNewField.Enabled = true;
            }
            else
            {
                this.buttonCreateNewField.Enabled = false;
            }

        }
        #endregion Focus row changed

        #region Remove Fields
        /// <summary>
        /// After a Yes answer, writes "" into one column of either the focused row or every table
        /// row. Later checks call ToString, which treats "" and DBNull alike as unmapped.
        /// </summary>
        private void RemoveField(bool bDeleteSingleField, String messagetext)
        {
            if (DialogResult.Yes == MessageBox.Show(
                messagetext, Module.w<string>(81428068), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                if (bDeleteSingleField)
                {
                    (this.gridView_Mapping.GetDataRow(this.gridView_Mapping.FocusedRowHandle))[Module.u<string>(332784236)] = string.Empty;
                    return;
                }
                else
                {
                    int i = 0;
                    while (i < this.dtMappings.Rows.Count)
                    {
                        (this.dtMappings.Rows[i])[Module.y<string>(1748567579)] = string.Empty;
                        i++;

                    }
                }
            }

        }
        private void buttonRemoveMappedField_Click(object sender, EventArgs e)
        {


            // Reads the current value before the clear so the confirmation message can name it.
            string s = this.gridView_Mapping.GetDataRow(this.gridView_Mapping.FocusedRowHandle)[Module.u<string>(332784236)].ToString();
            RemoveField(true, String.Format(Module.t<string>(-1820482353), s));
            return;

        }
        private void buttonRemoveAllMappedFields_Click(object sender, EventArgs e)
        {
            RemoveField(false, Module.y<string>(-1992111149));
        }
        #endregion Remove Fields


        /// <summary>
        /// Fills only empty rows, using whatever the prefix box holds now.
        /// </summary>
        private void buttonAutoMap_Click(object sender, EventArgs e)
        {
            MateFields("");
        }

        /// <summary>
        /// Reloading replaces the whole table from disk, so any edits not yet saved are lost.
        /// </summary>
        private void buttonLoadMap_Click(object sender, EventArgs e)
        {
            if (!System.IO.File.Exists(this.importPackage.CSVFileLocation + this.importPackage.MapFile))
            {
                MessageBox.Show(
                    Module.v<string>(1821443858),
                    Module.u<string>(-1271477679),
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            LoadMapFile();
        }

        /// <summary>
        /// Same save path as buttonSave_Click, but the dialog stays open whether or not the save
        /// succeeds.
        /// </summary>
        private void buttonSaveMap_Click(object sender, EventArgs e)
        {

            if (this.dtMappings == null)
            {
                MessageBox.Show(
                    Module.v<string>(1821443858),
                    Module.u<string>(-1271477679),
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                if (bNoMapCreated)
                    CreateNewMapFile();
                SaveMapFile();
            }

        }
        /// <summary>
        /// Copies the combo's chosen value from the active editor into the focused row's data, in
        /// the column named by Module.v&lt;string&gt;(1751996045).
        /// </summary>
        private void repositoryComboBoxCase_Closed(object sender, ClosedEventArgs e)
        {            
            int rowHandle = gridView_Mapping.FocusedRowHandle;
            gridView_Mapping.GetDataRow(rowHandle)[Module.v<string>(1751996045)] = gridView_Mapping.ActiveEditor.EditValue;
        }

        /// <summary>
        /// Disposes the designer container, which owns defaultLookAndFeel. The base call handles
        /// the child controls, which are disposed through the form's Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the grid's three columns bind by FieldName to dtMappings columns. The
        /// source column is read-only. The destination column edits through comboACTFields, whose
        /// HideTextEditor style allows picking a listed item but not typing. The alias column is
        /// never made visible, although RowCellStyle still reads it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldMappingCSV));
            this.buttonSave = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl_Mapping = new DevExpress.XtraGrid.GridControl();
            this.gridView_Mapping = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDestination = new DevExpress.XtraGrid.Columns.GridColumn();
            this.comboACTFields = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colDestAlias = new DevExpress.XtraGrid.Columns.GridColumn();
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
            this.repositoryComboBoxCase = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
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
            this.buttonSave.Name = Module.w<string>(-843863311);
            this.buttonSave.Size = new System.Drawing.Size(140, 29);
            this.buttonSave.TabIndex = 23;
            this.buttonSave.Text = Module.u<string>(1981132739);
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(855, 562);
            this.buttonCancel.Name = Module.v<string>(-1697094248);
            this.buttonCancel.Size = new System.Drawing.Size(141, 29);
            this.buttonCancel.TabIndex = 24;
            this.buttonCancel.Text = Module.w<string>(-950756489);
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // gridControl_Mapping
            // 
            this.gridControl_Mapping.Location = new System.Drawing.Point(13, 62);
            this.gridControl_Mapping.MainView = this.gridView_Mapping;
            this.gridControl_Mapping.Name = Module.y<string>(-458473973);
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
            this.gridView_Mapping.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSource,
            this.colDestination,
            this.colDestAlias});
            this.gridView_Mapping.GridControl = this.gridControl_Mapping;
            this.gridView_Mapping.Name = Module.t<string>(1044822277);
            this.gridView_Mapping.OptionsView.ShowGroupPanel = false;
            this.gridView_Mapping.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_ContactMap_FocusedRowChanged);
            this.gridView_Mapping.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_ContactMap_CellValueChanged);
            // 
            // colSource
            // 
            this.colSource.Caption = Module.v<string>(-1287157854);
            this.colSource.FieldName = Module.u<string>(882285808);
            this.colSource.Name = Module.v<string>(951681342);
            this.colSource.OptionsColumn.AllowEdit = false;
            this.colSource.Visible = true;
            this.colSource.VisibleIndex = 0;
            this.colSource.Width = 394;
            // 
            // colDestination
            // 
            this.colDestination.Caption = Module.y<string>(1829886784);
            this.colDestination.ColumnEdit = this.comboACTFields;
            this.colDestination.FieldName = Module.y<string>(-504549034);
            this.colDestination.Name = Module.w<string>(1324732305);
            this.colDestination.Visible = true;
            this.colDestination.VisibleIndex = 1;
            this.colDestination.Width = 410;
            // 
            // comboACTFields
            // 
            this.comboACTFields.AutoHeight = false;
            this.comboACTFields.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboACTFields.Name = Module.u<string>(-282355006);
            this.comboACTFields.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // colDestAlias
            // 
            this.colDestAlias.Caption = Module.u<string>(-208085504);
            this.colDestAlias.FieldName = Module.y<string>(624326379);
            this.colDestAlias.Name = Module.w<string>(-48831166);
            // 
            // buttonCreateRemainingFields
            // 
            this.buttonCreateRemainingFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateRemainingFields.Location = new System.Drawing.Point(853, 96);
            this.buttonCreateRemainingFields.Name = Module.t<string>(1275242507);
            this.buttonCreateRemainingFields.Size = new System.Drawing.Size(141, 29);
            this.buttonCreateRemainingFields.TabIndex = 16;
            this.buttonCreateRemainingFields.Text = Module.u<string>(723203120);
            this.buttonCreateRemainingFields.Click += new System.EventHandler(this.buttonCreateRemainingFields_Click);
            // 
            // buttonCreateNewField
            // 
            this.buttonCreateNewField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateNewField.Enabled = false;
            this.buttonCreateNewField.Location = new System.Drawing.Point(853, 61);
            this.buttonCreateNewField.Name = Module.t<string>(646071348);
            this.buttonCreateNewField.Size = new System.Drawing.Size(141, 29);
            this.buttonCreateNewField.TabIndex = 15;
            this.buttonCreateNewField.Text = Module.u<string>(957175237);
            this.buttonCreateNewField.Click += new System.EventHandler(this.buttonCreateNewField_Click);
            // 
            // buttonRemoveMappedField
            // 
            this.buttonRemoveMappedField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveMappedField.Location = new System.Drawing.Point(853, 268);
            this.buttonRemoveMappedField.Name = Module.u<string>(-1806455650);
            this.buttonRemoveMappedField.Size = new System.Drawing.Size(141, 29);
            this.buttonRemoveMappedField.TabIndex = 18;
            this.buttonRemoveMappedField.Text = Module.t<string>(-269630274);
            this.buttonRemoveMappedField.Click += new System.EventHandler(this.buttonRemoveMappedField_Click);
            // 
            // buttonRemoveAllMappedFields
            // 
            this.buttonRemoveAllMappedFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveAllMappedFields.Location = new System.Drawing.Point(853, 303);
            this.buttonRemoveAllMappedFields.Name = Module.y<string>(-1136711496);
            this.buttonRemoveAllMappedFields.Size = new System.Drawing.Size(141, 29);
            this.buttonRemoveAllMappedFields.TabIndex = 19;
            this.buttonRemoveAllMappedFields.Text = Module.t<string>(1620872852);
            this.buttonRemoveAllMappedFields.Click += new System.EventHandler(this.buttonRemoveAllMappedFields_Click);
            // 
            // buttonAutoMap
            // 
            this.buttonAutoMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAutoMap.Location = new System.Drawing.Point(853, 233);
            this.buttonAutoMap.Name = Module.v<string>(801814969);
            this.buttonAutoMap.Size = new System.Drawing.Size(141, 29);
            this.buttonAutoMap.TabIndex = 20;
            this.buttonAutoMap.Text = Module.t<string>(-1527972592);
            this.buttonAutoMap.Click += new System.EventHandler(this.buttonAutoMap_Click);
            // 
            // buttonLoadMap
            // 
            this.buttonLoadMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLoadMap.Location = new System.Drawing.Point(853, 363);
            this.buttonLoadMap.Name = Module.v<string>(2012590115);
            this.buttonLoadMap.Size = new System.Drawing.Size(141, 29);
            this.buttonLoadMap.TabIndex = 21;
            this.buttonLoadMap.Text = Module.t<string>(-2101033518);
            this.buttonLoadMap.Click += new System.EventHandler(this.buttonLoadMap_Click);
            // 
            // labelImportType
            // 
            this.labelImportType.Appearance.Font = new System.Drawing.Font(Module.y<string>(-497634133), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.labelImportType.Appearance.Options.UseFont = true;
            this.labelImportType.Location = new System.Drawing.Point(13, 21);
            this.labelImportType.Name = Module.v<string>(-2099666085);
            this.labelImportType.Size = new System.Drawing.Size(128, 19);
            this.labelImportType.TabIndex = 25;
            this.labelImportType.Text = Module.u<string>(-173250675);
            // 
            // buttonSaveMap
            // 
            this.buttonSaveMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSaveMap.Location = new System.Drawing.Point(853, 398);
            this.buttonSaveMap.Name = Module.w<string>(1991298929);
            this.buttonSaveMap.Size = new System.Drawing.Size(140, 29);
            this.buttonSaveMap.TabIndex = 26;
            this.buttonSaveMap.Text = Module.t<string>(247320419);
            this.buttonSaveMap.Click += new System.EventHandler(this.buttonSaveMap_Click);
            // 
            // textFieldPrefix
            // 
            this.textFieldPrefix.EditValue = "";
            this.textFieldPrefix.Location = new System.Drawing.Point(941, 148);
            this.textFieldPrefix.Name = Module.t<string>(-553171088);
            this.textFieldPrefix.Properties.MaxLength = 3;
            this.textFieldPrefix.Size = new System.Drawing.Size(51, 20);
            this.textFieldPrefix.TabIndex = 27;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(854, 151);
            this.labelControl1.Name = Module.w<string>(1629268422);
            this.labelControl1.Size = new System.Drawing.Size(81, 13);
            this.labelControl1.TabIndex = 28;
            this.labelControl1.Text = Module.t<string>(-1126232014);
            // 
            // repositoryComboBoxCase
            // 
            this.repositoryComboBoxCase.AutoHeight = false;
            this.repositoryComboBoxCase.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryComboBoxCase.Items.AddRange(new object[] {
            Module.t<string>(684719528),
            Module.v<string>(-524539351),
            Module.u<string>(1832645806),
            Module.v<string>(-341828255)});
            this.repositoryComboBoxCase.Name = Module.u<string>(-798933601);
            this.repositoryComboBoxCase.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.repositoryComboBoxCase_Closed);
            // 
            // defaultLookAndFeel
            // 
            this.defaultLookAndFeel.LookAndFeel.SkinName = Module.v<string>(-772590527);
            // 
            // FieldMappingCSV
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.ClientSize = new System.Drawing.Size(1008, 603);
            this.Controls.Add(this.textFieldPrefix);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.buttonSaveMap);
            this.Controls.Add(this.labelImportType);
            this.Controls.Add(this.buttonLoadMap);
            this.Controls.Add(this.buttonAutoMap);
            this.Controls.Add(this.buttonRemoveMappedField);
            this.Controls.Add(this.buttonRemoveAllMappedFields);
            this.Controls.Add(this.buttonCreateNewField);
            this.Controls.Add(this.buttonCreateRemainingFields);
            this.Controls.Add(this.gridControl_Mapping);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Module.v<string>(-419908418))));
            this.MaximizeBox = false;
            this.Name = Module.y<string>(-907253322);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = Module.u<string>(-1023706030);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_Mapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_Mapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboACTFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryComboBoxCase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFieldPrefix.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

    }
}
