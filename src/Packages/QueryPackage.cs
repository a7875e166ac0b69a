/*
 * Builds one Query criterion from the current row of a CSV reader, whose column names come from
 * Utilities.GetString. The row supplies parenthesis counts, logical operator, ordinal, operator
 * and two value pairs. When the field name starts with a given prefix, the criteria name chooses a
 * company, contact, group or opportunity field descriptor from the ActFramework. That descriptor
 * replaces the table and column used to find the criteria column. GetValueString turns known value
 * IDs into ValueEnum members or fixed strings. A descriptor lookup that throws makes the whole
 * call return null.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using DataStreams.Csv;
using System.Runtime.CompilerServices;
using Act.Framework.Lookups;
using EVLEVAN.DataBoss.ACT;
using Act.Framework;
using Act.Framework.Opportunities;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Groups;
using System.Windows.Forms;
using Act.Framework.MutableEntities;




namespace EVLEVAN.DataBoss.Packages
{
    class QueryPackage
    {
        /// <summary>
        /// Converts CSV cell text to integers for the parenthesis and ordinal columns.
        /// </summary>
        private Parser parser = new Parser();
        private EVLEVAN.DataBoss.Import.RecordedData recordedData = new EVLEVAN.DataBoss.Import.RecordedData();

        /// <summary>
        /// Reads only the reader's current row, so the caller must position the reader first. Each
        /// call creates a new Query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Query GetQueryPackage(ActFramework ACTFM, CsvReader reader)
        {
            Query query = new Query();

            // Parenthesis counts are parsed as integers and stored as bytes.
            query.LEFTPAREN = (byte)(parser.GetIntValue(reader[Utilities.GetString(210)]));
            query.RIGHTPAREN = (byte)(parser.GetIntValue(reader[Utilities.GetString(216)]));

            string entityClassName = reader[Utilities.GetString(192)];
            string criteriaName = reader[Utilities.GetString(193)];

            string field = reader[Utilities.GetString(194)];
            // These defaults are used unchanged when the field does not start with the prefix, or
            // when no matching branch assigns a descriptor.
            string entityTableName = entityClassName;
            string entityColumnName = field;

            // The prefix test is case-insensitive on the field, because only the field is
            // upper-cased before comparing.
            if (field.ToUpper().StartsWith(Utilities.GetString(195)))
            {
                try
                {
                    if (criteriaName == Utilities.GetString(196))
                    {
                        // Descriptors are looked up by the value in a separate column, not by
                        // field, and that value is read as a raw field name.
                        CompanyFieldDescriptor fieldInfo = ACTFM.Companies.GetCompanyFieldDescriptor(reader[Utilities.GetString(197)], FieldNameType.RawType);
                        entityTableName = fieldInfo.TableName; entityColumnName = fieldInfo.ColumnName;
                    }
                    else if (criteriaName == Utilities.GetString(198))
                    {
                        ContactFieldDescriptor fieldInfo = ACTFM.Contacts.GetContactFieldDescriptor(reader[Utilities.GetString(197)], FieldNameType.RawType);
                        entityTableName = fieldInfo.TableName; entityColumnName = fieldInfo.ColumnName;
                    }
                    else if (criteriaName == Utilities.GetString(202))
                    {
                        GroupFieldDescriptor fieldInfo = ACTFM.Groups.GetGroupFieldDescriptor(reader[Utilities.GetString(197)], FieldNameType.RawType);
                        entityTableName = fieldInfo.TableName; entityColumnName = fieldInfo.ColumnName;
                    }
                    else if (criteriaName == Utilities.GetString(199))
                    {
                        OpportunityFieldDescriptor fieldInfo = ACTFM.Opportunities.GetOpportunityFieldDescriptor(reader[Utilities.GetString(197)], FieldNameType.RawType);
                        entityTableName = fieldInfo.TableName; entityColumnName = fieldInfo.ColumnName;
                    }
                    else if (criteriaName == Utilities.GetString(200))
                    {
                        // For this criteria name, a contact descriptor is used only when the
                        // entity class name contains the given text. Otherwise the defaults stay.
                        if (entityClassName.Contains(Utilities.GetString(232)))
                        {
                            ContactFieldDescriptor fieldInfo = ACTFM.Contacts.GetContactFieldDescriptor(reader[Utilities.GetString(197)], FieldNameType.RawType);
                            entityTableName = fieldInfo.TableName; entityColumnName = fieldInfo.ColumnName;
                        }
                    }
                    else
                    {
                        // An unknown criteria name shows a warning and does not stop the method,
                        // so the query is still built with the default table and column.
                        string temp = reader[Utilities.GetString(203)] + Utilities.GetString(204);
                        MessageBox.Show(temp, Utilities.GetString(233), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (Exception)
                {
                    // Any failure in descriptor lookup returns no query, so the row yields no
                    // partial criterion.
                    return null;
                }

            }

            // The criteria column is resolved from a name built by formatting the table and column
            // together.
            query.CRITERIACOLUMN = ACTFM.Lookups.GetCriteriaColumn(string.Format(Utilities.GetString(207), entityTableName, entityColumnName), true);
            query.LOGICALOPERATOR = LookupOperators.GetLogicalOperator(reader[Utilities.GetString(208)]);
            query.ORDINAL = parser.GetIntValue(reader[Utilities.GetString(209)]);
            query.OPERATORENUM = LookupOperators.GetOperatorEnum(reader[Utilities.GetString(211)]);
            query.VALUEID1 = reader[Utilities.GetString(212)];
            query.VALUEID2 = reader[Utilities.GetString(213)];
            // Each value's stored form depends on its ID, so VALUEID1 and VALUEID2 must be set
            // before these lines.
            query.VALUESTRING1 = GetValueString(query.VALUEID1, reader[Utilities.GetString(214)]);
            query.VALUESTRING2 = GetValueString(query.VALUEID2, reader[Utilities.GetString(215)]);

            return query;
        }

        /// <summary>
        /// Compares valueID against a fixed sequence of strings, and the first match wins. A match
        /// returns either a ValueEnum member or a fixed string, which is why the return type is
        /// Object. Any ID outside the sequence, null included, falls through to the row's own value
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Object GetValueString(string valueID, string valueString)
        {
            if (valueID == Utilities.GetString(217))
            {
                return (ValueEnum)3;
            }
            if (valueID == Utilities.GetString(218))
            {
                return (ValueEnum)1;
            }
            if (valueID == Utilities.GetString(219))
            {
                return (ValueEnum)0;
            }
            if (valueID == Utilities.GetString(220))
            {
                return Utilities.GetString(234);
            }
            if (valueID == Utilities.GetString(221))
            {
                return Utilities.GetString(235);
            }
            if (valueID == Utilities.GetString(222))
            {
                return (ValueEnum)2;
            }
            if (valueID == Utilities.GetString(223))
            {
                return Utilities.GetString(236);
            }
            if (valueID == Utilities.GetString(224))
            {
                return (ValueEnum)4;
            }
            if (valueID == Utilities.GetString(225))
            {
                return Utilities.GetString(237);
            }
            if (valueID == Utilities.GetString(226))
            {
                return (ValueEnum)100;
            }
            if (valueID == Utilities.GetString(227))
            {
                return Utilities.GetString(238);
            }
            if (valueID == Utilities.GetString(230))
            {
                return Utilities.GetString(239);
            }
            // Unrecognised IDs keep the raw cell text as the value.
            return valueString;
        }

    }
}
