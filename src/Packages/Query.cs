/*
 * Holds one line of search criteria: its position ORDINAL, the LEFTPAREN and RIGHTPAREN bytes, a
 * LogicalOperator, a CriteriaColumn, an OperatorEnum and two id/value pairs. Lines are ordered by
 * ORDINAL through IComparable, so a list of them sorts into position. Of the IConvertible members
 * only ToString(IFormatProvider) returns a value, the ordinal as text; GetTypeCode and every other
 * conversion throw NotImplementedException. So Convert.ToString on a Query works, while
 * Convert.ToInt32 or Convert.ChangeType fails.
 */
using System;
using Act.Framework.Lookups;

namespace EVLEVAN.DataBoss.Packages
    {
    class Query : IComparable, IConvertible
        {
        #region constructor/destructor
        #endregion

        #region events
        #endregion

        #region properties
        public int ORDINAL { get; set; }

        /// <summary>
        /// Typed as byte, so each holds a value from 0 to 255.
        /// </summary>
        public byte LEFTPAREN { get; set; }
        public byte RIGHTPAREN { get; set; }

        public LogicalOperator LOGICALOPERATOR { get; set; }

        public CriteriaColumn CRITERIACOLUMN { get; set; }

        public OperatorEnum OPERATORENUM { get; set; }

        /// <summary>
        /// The VALUEID members are strings, while the VALUESTRING members are object, so those take
        /// any value and need a cast when read back.
        /// </summary>
        public string VALUEID1 { get; set; }
        public string VALUEID2 { get; set; }

        public object VALUESTRING1 { get; set; }
        public object VALUESTRING2 { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// Shows only the ordinal, so a Query with ORDINAL 3 appears as "3" in a list or debugger,
        /// and two lines with equal ordinals look the same.
        /// </summary>
        public override string ToString()
            {
            return ORDINAL.ToString();
            }

        /// <summary>
        /// Compares by ORDINAL as a number, so 2 comes before 10. Casting obj to Query throws if
        /// obj is any other type.
        /// </summary>
        public int CompareTo(object obj)
            {
            // A null obj passes this cast and then throws NullReferenceException on other.ORDINAL.
            // Equal ordinals return 0, so sorting leaves such lines in no fixed order.
            Query other = (Query)obj;
            return this.ORDINAL.CompareTo(other.ORDINAL);
            }

        public TypeCode GetTypeCode()
            {
            throw new NotImplementedException();
            }

        public bool ToBoolean(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public byte ToByte(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public char ToChar(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public DateTime ToDateTime(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public decimal ToDecimal(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public double ToDouble(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public short ToInt16(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public int ToInt32(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public long ToInt64(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public sbyte ToSByte(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public float ToSingle(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public string ToString(IFormatProvider provider)
            {
            // The one conversion that returns a value; Convert.ToString(query, provider) lands
            // here and gives the same text as ToString().
            return ORDINAL.ToString();
            }

        public object ToType(Type conversionType, IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public UInt16 ToUInt16(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public UInt32 ToUInt32(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }

        public UInt64 ToUInt64(IFormatProvider provider)
            {
            throw new NotImplementedException();
            }        
    #endregion
        #region event handlers
        #endregion

        #region private methods
        #endregion
        }
    }
