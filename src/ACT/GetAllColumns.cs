/*
 * Builds a table of field descriptions keyed "[table].[column]" for an import package. One
 * overload lists the header columns of a single data CSV under the package's CSV location. The
 * other, chosen by isSource, either reads a fixed template CSV of column metadata under that
 * location or queries the current database through the SQL helper. Both branches map each row into
 * an ACTField with the same code. Rows marked as address parts are also gathered per address type
 * by SetAddressField, and on a repeated key the first entry is kept.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.Database;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Packages;
using Keystroke.SQLFunctions;

namespace EVLEVAN.DataBoss.ACT
{
    class GetAllColumns
    {

        /// <summary>
        /// Every cell and header value passes through this parser before it is used as a key or
        /// stored on an ACTField.
        /// </summary>
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();

        /// <summary>
        /// Lists the columns of the given data CSV, which is resolved relative to the package's
        /// CSV location; ACTFM and isSource are not read in this overload.
        /// </summary>
        internal Hashtable GetAllACTColumns(ActFramework ACTFM, ImportPackage importPackage, bool isSource, string mapfile)
        {
            Hashtable fields = new Hashtable();

            // The path is a plain concatenation of CSVFileLocation and mapfile, so the location
            // needs its trailing separator; mapfile alone, not the full path, becomes the table
            // part of each key.
            CsvReader reader = new CsvReader(importPackage.CSVFileLocation + mapfile);

            DataTable resultsTable;
            // The reader is closed even when ReadToEnd throws; the exception still propagates and
            // no Hashtable is returned.
            try
            {
                resultsTable = reader.ReadToEnd();
            }
            finally
            {
                reader.Close();
            }

            fields = new Hashtable();

            ACTField fieldInformation;

            // The file is an entity's data file, so each of its columns is one source field.
            foreach (DataColumn column in resultsTable.Columns)
            {

                string keyName = mapfile;
                string keyColumnName = parser.GetCorrectedString(column.ColumnName);
                // For mapfile "Data.csv" and a header "Name", the key is "[Data.csv].[Name]".
                string key = string.Format("[{0}].[{1}]", keyName, keyColumnName);

                fieldInformation = new ACTField();

                // Only the corrected header name is known here, so it fills DisplayName, Column
                // and SourceColumn alike; Table, TableDomain and the reference properties are left
                // unset.
                fieldInformation.DisplayName = fieldInformation.Column = keyColumnName;
                fieldInformation.SourceColumn = keyColumnName;                        

                // On a duplicate key the first column stays and later columns with the same
                // corrected name are ignored.
                if (!fields.ContainsKey(key))
                {
                    fields.Add(key, fieldInformation);
                }
            }                
            return fields;
        }

        /// <summary>
        /// Returns the full column catalogue: from a template CSV with one row per column when
        /// isSource is true, otherwise from the AllColumns query against ACTFM's current database.
        /// Both sources must supply the table, column, domain, display, alias, FieldType, Length,
        /// Pattern and reference columns read below.
        /// </summary>
        internal Hashtable GetAllACTColumns(ActFramework ACTFM, ImportPackage importPackage, bool isSource)
        {
            Hashtable fields = new Hashtable();
            // Collects one AddressFields per Ref_TypeName while rows are read; it exists only for
            // the length of this call.
            Hashtable addressFields = new Hashtable();

            if (isSource)
            {
                // The template path is relative and is joined to CSVFileLocation the same way as
                // in the other overload.
                string mapfile = "SharedLib\\iWinBackup\\TemplateFiles\\SSA_AllColumns.csv";
                    CsvReader reader = new CsvReader(importPackage.CSVFileLocation + mapfile);

                DataTable resultsTable;
                try
                {
                    resultsTable = reader.ReadToEnd();
                }
                finally
                {
                    reader.Close();
                }

                fields = new Hashtable();

                ACTField fieldInformation;

                // Each row describes one column rather than holding data, unlike the other
                // overload, where the headers themselves are the columns.
                foreach (DataRow row in resultsTable.Rows)
                {

                    // Keys use the table and column names, not the display or alias names, so two
                    // rows that differ only in display name collide.
                    string keyName = parser.GetCorrectedString(row[Constants.TableNameColumn]);
                    string keyColumnName = parser.GetCorrectedString(row[Constants.ColumnColumn]);
                    string key = string.Format("[{0}].[{1}]", keyName, keyColumnName);

                    fieldInformation = new ACTField();

                    // TableDomain is upper-cased; every other text value is stored as corrected,
                    // with its case unchanged.
                    fieldInformation.TableDomain = parser.GetCorrectedString(row[Constants.TableDomainColumn]).ToUpper();
                    fieldInformation.Table = keyName;
                    fieldInformation.Column = keyColumnName;
                    fieldInformation.TableDisplay = parser.GetCorrectedString(row[Constants.TableDisplayColumn]);
                    fieldInformation.DisplayName = parser.GetCorrectedString(row[Constants.DisplayNameColumn]);
                    fieldInformation.AliasName = parser.GetCorrectedString(row[Constants.ColumnAliasNameColumn]);
                    fieldInformation.FieldType = parser.GetCorrectedString(row["FieldType"]);
                    fieldInformation.FieldLength = parser.GetCorrectedString(row["Length"]);
                    string pattern = parser.GetCorrectedString(row["Pattern"]);

                    // A non-empty Pattern is appended to FieldLength after an equals sign, so
                    // Length "10" with Pattern "abc" becomes "10=abc"; an empty Pattern leaves
                    // "10".
                    if (pattern != "")
                    {
                        fieldInformation.FieldLength = (fieldInformation.FieldLength + "=" + pattern); 
                        
                    }
                    
                    // Ref_TypeID is converted from the cell's object value by the parser rather
                    // than read as text.
                    fieldInformation.Ref_TypeID = parser.GetGuidFromObject(row[Constants.Ref_TypeIDColumn]);
                    fieldInformation.Ref_TypeName = parser.GetCorrectedString(row[Constants.Ref_TypeNameColumn]);
                    fieldInformation.Ref_TypeColumn = parser.GetCorrectedString(row[Constants.Ref_TypeColumnColumn]);
                    fieldInformation.Ref_RealColumn = parser.GetCorrectedString(row[Constants.Ref_RealColumnColumn]);
                
                    // The comparison is exact, including the leading equals sign and space, so any
                    // other spelling skips address grouping.
                    if (fieldInformation.Ref_TypeColumn == "= ADDRESS")
                    {
                        AddressFields addressField = new AddressFields();

                        // The first row of an address type creates its AddressFields and registers
                        // it under Ref_TypeName; later rows of that type fetch the registered one
                        // and fill further parts.
                        if (addressFields.ContainsKey(fieldInformation.Ref_TypeName))
                        {
                            addressField = (AddressFields)addressFields[fieldInformation.Ref_TypeName];
                            SetAddressField(fieldInformation.Ref_RealColumn, fieldInformation.AliasName, addressField);
                        }
                        else
                        {
                            SetAddressField(fieldInformation.Ref_RealColumn, fieldInformation.AliasName, addressField);
                            addressFields.Add(fieldInformation.Ref_TypeName, addressField);
                        }
                    }

                    // Address rows are still added to fields as ordinary columns, and duplicate
                    // keys keep the first row.
                    if (!fields.ContainsKey(key))
                    {
                        fields.Add(key, fieldInformation);
                    }
                }
            }
            else
            {
                // The application password is derived from the framework with AppInfo's Seed and
                // Shared values. Together with the current database name, it opens the SQL helper
                // used for the query.
                string applicationPass = SQLFunctions.GetKeystrokeApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);

                string database = ACTFM.CurrentDatabase;

                SQLFunctions sqlFunctions = new SQLFunctions(ACTFM, database, applicationPass);
                // The query's rows go through the same mapping as the template branch, so a change
                // to one branch's mapping needs the same change in the other.
                DataReturn dataReturn = sqlFunctions.GetTable(EVLEVAN.DataBoss.SQL.SQLStrings.AllColumns);

                DataTable domains = dataReturn.DataTable;

                foreach (DataRow row in domains.Rows)
                {
                    string keyName = parser.GetCorrectedString(row[Constants.TableNameColumn]);
                    string keyColumnName = parser.GetCorrectedString(row[Constants.ColumnColumn]);
                    string key = string.Format("[{0}].[{1}]", keyName, keyColumnName);

                    ACTField fieldInformation = new ACTField();

                    fieldInformation.TableDomain = parser.GetCorrectedString(row[Constants.TableDomainColumn]).ToUpper();
                    fieldInformation.Table = keyName;
                    fieldInformation.Column = keyColumnName;
                    fieldInformation.TableDisplay = parser.GetCorrectedString(row[Constants.TableDisplayColumn]);
                    fieldInformation.DisplayName = parser.GetCorrectedString(row[Constants.DisplayNameColumn]);
                    fieldInformation.AliasName = parser.GetCorrectedString(row[Constants.ColumnAliasNameColumn]);
                    fieldInformation.FieldType = parser.GetCorrectedString(row["FieldType"]);
                    fieldInformation.FieldLength = parser.GetCorrectedString(row["Length"]);
                    string pattern = parser.GetCorrectedString(row["Pattern"]);

                    if (pattern != "")
                    {
                        fieldInformation.FieldLength = (fieldInformation.FieldLength + "=" + pattern);
                    }
                    
                    fieldInformation.Ref_TypeID = parser.GetGuidFromObject(row[Constants.Ref_TypeIDColumn]);
                    fieldInformation.Ref_TypeName = parser.GetCorrectedString(row[Constants.Ref_TypeNameColumn]);
                    fieldInformation.Ref_TypeColumn = parser.GetCorrectedString(row[Constants.Ref_TypeColumnColumn]);
                    fieldInformation.Ref_RealColumn = parser.GetCorrectedString(row[Constants.Ref_RealColumnColumn]);

                    if (fieldInformation.Ref_TypeColumn == "= ADDRESS")
                    {
                        AddressFields addressField = new AddressFields();

                        if (addressFields.ContainsKey(fieldInformation.Ref_TypeName))
                        {
                            addressField = (AddressFields)addressFields[fieldInformation.Ref_TypeName];
                            SetAddressField(fieldInformation.Ref_RealColumn, fieldInformation.AliasName, addressField);
                        }
                        else
                        {
                            SetAddressField(fieldInformation.Ref_RealColumn, fieldInformation.AliasName, addressField);
                            addressFields.Add(fieldInformation.Ref_TypeName, addressField);
                        }
                    }

                    if (!fields.ContainsKey(key))
                    {
                        fields.Add(key, fieldInformation);
                    }
                }
            }

            return fields;
        }

        /// <summary>
        /// This method adds field information to address types. 
        /// </summary>
        /// <param name="realColumn">Column name to be added.</param>
        /// <param name="aliasname">The alias name that the CSV file has.</param>
        /// <param name="addressField">address field object.</param>
        private void SetAddressField(string realColumn, string aliasname, AddressFields addressField)
        {
            // realColumn is matched against the AddressTypeDBNames constants, and the alias is
            // stored in the matching part. An unknown column leaves addressField unchanged, and a
            // second row for the same part overwrites the earlier alias.
            switch (realColumn)
            {
                case AddressTypeDBNames.AddressLine1:
                    addressField.AddressLine1 = aliasname;
                    break;
                case AddressTypeDBNames.AddressLine2:                    
                    addressField.AddressLine2 = aliasname;
                    break;
                case AddressTypeDBNames.AddressLine3:
                    addressField.AddressLine3 = aliasname;
                    break;
                case AddressTypeDBNames.City:
                    addressField.City = aliasname;
                    break;
                case AddressTypeDBNames.State:
                    addressField.State = aliasname;
                    break;
                case AddressTypeDBNames.Zipcode:                    
                    addressField.Zipcode = aliasname;
                    break;
                case AddressTypeDBNames.Country:                    
                    addressField.Country = aliasname;
                    break;
                default:                    
                    break;
            }                       
        }
    }
}
