/*
 * Holds descriptive metadata for one mapped field, such as names, table and column identities,
 * type, length, reference-type links and flags, and makes it sortable and convertible to text by
 * its display name. ToString, CompareTo and ToString(IFormatProvider) all go through DisplayName,
 * so lists or controls that sort or show these objects order and label them by that text. Every
 * other IConvertible member throws InvalidCastException, so converting a field to a numeric, date,
 * boolean or arbitrary type fails.
 */
using System;

namespace EVLEVAN.DataBoss.ACT
{
    class ACTField : IComparable, IConvertible
    {
        public string AliasName { get; set; }
        public string DisplayName { get; set; }
        public string Table { get; set; }
        public string TableDomain { get; set; }
        public string TableDisplay { get; set; }
        public string Column { get; set; }
        public string SourceColumn { get; set; }
        public Guid ColumnID { get; set; }
        public string FieldType { get; set; }
        public string FieldLength { get; set; }
        public string Ref_RealColumn { get; set; }
        public string Ref_TypeColumn { get; set; }
        public Guid Ref_TypeID { get; set; }
        public string Ref_TypeName { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsCreated { get; set; }
        public string InsertData { get; set; }
        public string CaseConvert { get; set; }


        /// <summary>
        /// Returning DisplayName lets controls that call ToString show the field directly; a null
        /// DisplayName yields null here.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Orders fields by display text with culture-sensitive string.Compare, where a null
        /// DisplayName sorts before any non-null one. The cast throws InvalidCastException when obj
        /// is not an ACTField, and a null obj throws NullReferenceException at other.ToString().
        /// </summary>
        public int CompareTo(object obj)
        {
            ACTField other = (ACTField)obj;
            return string.Compare(this.ToString(), other.ToString());
        }

        /// <summary>
        /// Because this throws instead of returning a type code, callers that inspect the code
        /// before converting also fail.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            throw new InvalidCastException();
        }

        public bool ToBoolean(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public byte ToByte(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public char ToChar(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public double ToDouble(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public short ToInt16(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public int ToInt32(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public long ToInt64(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public float ToSingle(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        /// <summary>
        /// This is the only conversion that succeeds, so Convert.ToString on a field gives the same
        /// text as ToString().
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            return this.DisplayName;
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }


    }
}
