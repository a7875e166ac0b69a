/*
 * Turns a field descriptor into a short size text for display. A handful of field type codes map
 * straight to fixed labels. Any other type is sized from the first size-bearing attribute in the
 * descriptor's attribute collection: a string size attribute gives its size as digits, and a
 * decimal precision attribute gives "left , right". A field with neither gets an empty string.
 */
using Act.Framework.Database; 
using Act.Framework; 
using Act.Framework.ComponentModel; 
using Act.Framework.MutableEntities;  
using DevExpress.XtraEditors.Repository; 
using DevExpress.XtraGrid.Columns; 
using System.ComponentModel;

namespace EVLEVAN.DataBoss.ACT
{
    class FieldSize
    {
        internal static string GetFieldSize(DBFieldDescriptor field)
        {
            string fieldsize = "";


            // Listed codes return their label without reading any attributes; codes 10, 12 and 13
            // return the literal words rather than numbers.
            switch (field.ACTFieldType)
            {
                case (FieldDataType)0:
                    return "";
                case (FieldDataType)5:
                case (FieldDataType)14:
                    return "date and time";
                case (FieldDataType)7:
                    return "list";
                case (FieldDataType)10:
                case (FieldDataType)12:
                case (FieldDataType)13:
                    return "total left , right";
                case (FieldDataType)102:
                    return "File";
                default:
                    AttributeCollection attrs = field.Attributes;

                    for (int i = 0; i < attrs.Count; ++i)
                    {
                        // Attributes are matched by simple type name and then cast, and the first
                        // match decides; for example, a string size of 50 returns "50" at once.
                        if (attrs[i].GetType().Name == "StringSizeAttribute")
                        {
                            StringSizeAttribute theSSA = (StringSizeAttribute)attrs[i];
                            fieldsize = theSSA.Size.ToString();
                            return fieldsize;
                        }
                        else if (attrs[i].GetType().Name == "DecimalPrecisionAttribute")
                        {
                            DecimalPrecisionAttribute theDPA = (DecimalPrecisionAttribute)attrs[i];
                            
                            fieldsize = $"{theDPA.Left} , {theDPA.Right}";
                            // Precision 10 and 2 gives "10 , 2". This break leaves only the loop,
                            // so the switch break below ends the switch and the value is returned.
                            break;
                        }
                    }
                    break;
            }

            return fieldsize;
        }

    }
}
