/*
 * Converts loosely typed import values into typed record values. SetRecordValue is the entry
 * point: it switches on a data type name and sends the value, or a non-empty insertData override,
 * through the helpers below. Those helpers trim or truncate strings, parse numbers, booleans,
 * dates and GUIDs, and mostly turn failures into defaults rather than exceptions. The only shared
 * state is newDateTimeCustom, which each GetDateValue call replaces. Dispose releases a handle
 * held for the IDisposable pattern.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Act.Framework.Histories;
using Act.Framework.Logging;
using EVLEVAN.DataBoss.Data;
using EVLEVAN.DataBoss.Packages;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

// ReSharper disable AssignNullToNotNullAttribute

namespace EVLEVAN.DataBoss
{
    public class Parser : IDisposable
    {
        /// <summary>
        /// Reassigned to a new DateTimeCustom on every GetDateValue call; no other method here
        /// reads it.
        /// </summary>
        private DateTimeCustom newDateTimeCustom;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string CleanInput(object strIn)
        {
            // A null input yields an empty string, not null.
            if (strIn == null)
            {
                return "";
            }
            // Removes every single quote anywhere in the text, then trims, so " O'Neil " becomes
            // "ONeil".
            return (Regex.Replace((strIn.ToString()), "'", "")).Trim();
        }

        /// <summary>
        /// Null or empty input gives 0; decimal.Parse uses the current culture, and any failure,
        /// whether format or overflow, also gives 0. In a culture using a dot separator, "12.5"
        /// gives 12.5, while "abc" gives 0.
        /// </summary>
        internal decimal GetDecimal(object valueIn)
        {
            if (valueIn == null)
            {
                return 0m;
            }
            if (valueIn.ToString() == "") return 0m;

            decimal decReturn;

            try
            {
                decReturn = decimal.Parse(valueIn.ToString());
            }
            catch
            {
                decReturn = 0m;
            }

            return decReturn;
        }

        internal string GetCorrectedString(object valueIn)
        {
            return GetCorrectedString(valueIn, 0);
        }

        /// <summary>
        /// The value is truncated before it is trimmed, so charLength 5 on "  abcdef" gives "  abc"
        /// and then "abc". A charLength of zero or less means no limit; the image case passes -1.
        /// </summary>
        internal string GetCorrectedString(object valueIn, int charLength)
        {
            string strReturn = "";
            if (valueIn == null)
            {
                return string.Empty;
            }
            strReturn = valueIn.ToString();

            if (charLength > 0)
            {
                if (strReturn.Length > charLength)
                {
                    strReturn = strReturn.Substring(0, charLength);
                }
            }
            return strReturn.Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object SetRecordValue(object valueIn, string dataTypeIn, string charLength, string insertData, string caseValue)
        {
            if (valueIn == null)
            {
                return null;
            }

            string stringInsert;

            switch (dataTypeIn)
            {
                case UserImportDataTypes.text:
                case UserImportDataTypes.varChar:
                case UserImportDataTypes.nVarChar:
                case UserImportDataTypes.character:
                case UserImportDataTypes.nChar:
                    // charLength arrives as a string; if GetIntValue cannot parse it, the result
                    // is 0 and the text is not truncated.
                    stringInsert = GetCorrectedString(valueIn, GetIntValue(charLength));
                    // The override is applied after truncation, so insertData is never cut to
                    // charLength.
                    if (insertData != null && insertData != "")
                    {
                        stringInsert = insertData;
                    }
                    // Any other caseValue, including null, leaves the text as it is.
                    switch (caseValue)
                    {
                        case "Upper Case":
                            stringInsert = stringInsert.ToUpper();
                            break;
                        case "Lower Case":
                            stringInsert = stringInsert.ToLower();
                            break;
                        case "Proper Case":
                            // TextInfo.ToTitleCase leaves words that are entirely uppercase
                            // unchanged, so "JOHN smith" becomes "JOHN Smith".
                            stringInsert = new CultureInfo("en-US", false).TextInfo.ToTitleCase(stringInsert);
                            break;
                    }
                    return stringInsert;

                case UserImportDataTypes.general:
                    stringInsert = GetCorrectedString(valueIn);
                    if (insertData != null && insertData != "")
                    {
                        stringInsert = insertData;
                    }
                    return stringInsert;

                case UserImportDataTypes.email:
                    // Lowercased but not trimmed or truncated.
                    return valueIn.ToString().ToLower();

                case UserImportDataTypes.memo:
                case UserImportDataTypes.nText:
                    return valueIn.ToString();

                case UserImportDataTypes.integer:
                    stringInsert = GetCorrectedString(valueIn);
                    if (insertData != null && insertData != "")
                    {
                        stringInsert = insertData;
                    }
                    // "12.7" fails int.Parse and becomes 0, not 12.
                    return GetIntValue(stringInsert);

                case UserImportDataTypes.tinyInt:
                    // Parsed across the full short range, so "300" comes back as 300.
                    return GetTinyIntValue(valueIn);

                case UserImportDataTypes.numeric:
                case UserImportDataTypes.money:
                    stringInsert = GetCorrectedString(valueIn);
                    if (insertData != null && insertData != "")
                    {
                        stringInsert = insertData;
                    }
                    return GetDecimal(stringInsert);

                case UserImportDataTypes.boolean:
                case UserImportDataTypes.bit:
                    // Reads the raw value; any insertData is not consulted.
                    return GetBoolValue(valueIn);

                case UserImportDataTypes.date:
                case UserImportDataTypes.dateTime:
                case UserImportDataTypes.smallDateTime:
                case UserImportDataTypes.dateTime2:
                case UserImportDataTypes.timeStamp:
                    {
                        stringInsert = GetCorrectedString(valueIn);
                        if (insertData != null && insertData != "")
                        {
                            stringInsert = insertData;
                        }
                        // A parse failure returns null here, not the placeholder date held in the
                        // DateTimeCustom.
                        DateTimeCustom dateValue = GetDateValue(stringInsert);
                        if (!dateValue.IsError)
                        {
                            return dateValue.DateTimeValue;
                        }
                        return null;
                    }

                case UserImportDataTypes.binary:
                    return valueIn;

                case UserImportDataTypes.image:
                    // -1 disables truncation; an empty result means no image.
                    stringInsert = GetCorrectedString(valueIn, -1);
                    if (stringInsert == "")
                    {
                        return null;
                    }
                    try
                    {
                        // Double quotes are removed so that a quoted path still loads. A missing
                        // or unreadable file makes Image.FromFile throw, and the catch returns
                        // null.
                        stringInsert = stringInsert.Replace("\"", "");
                        return Image.FromFile(stringInsert);
                    }
                    catch
                    {
                        return null;
                    }

                default:
                    // Shows a blocking message box once for every value of an unknown type, then
                    // falls back to the value's string form.
                    MessageBox.Show("Unknown data type: " + dataTypeIn);
                    return valueIn.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetBoolValue(object valueIn)
        {
            // A null input stays null, matches no case and returns false.
            string strValueToTest = null;

            if (valueIn != null)
            {
                strValueToTest = valueIn.ToString().ToUpper();
            }

            // The comparison runs after upper-casing, so "yes", "y", "t", "1" and "True" are true;
            // "0", "" and "no" are false.
            switch (strValueToTest)
            {
                case "TRUE":
                case "YES":
                case "Y":
                case "T":
                case "1":
                    return true;
            }
            return false;
        }

        internal DateTimeCustom GetDateValue(object valueIn)
        {
            // A fresh instance is made for each call and also stored in the field.
            newDateTimeCustom = new DateTimeCustom();

            if (valueIn == null)
            {
                newDateTimeCustom.IsError = true;
                // A fixed placeholder date together with IsError = true marks the failure; callers
                // should check IsError rather than the date.
                newDateTimeCustom.DateTimeValue = new DateTime(1900, 1, 1);
                return newDateTimeCustom;
            }
            try
            {
                // DateTime.Parse follows the current culture, so the same text can give different
                // dates on different machines.
                newDateTimeCustom.DateTimeValue = DateTime.Parse(valueIn.ToString());
                newDateTimeCustom.IsError = false;
            }
            catch
            {
                newDateTimeCustom.IsError = true;
                newDateTimeCustom.DateTimeValue = new DateTime(1900, 1, 1);
            }
            return newDateTimeCustom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DateTimeCustom GetDateValueFromCulture(object valueIn, string dateFormat, string culture)
        {
            DateTimeCustom newDTC = new DateTimeCustom();

            if (valueIn == null)
            {
                newDTC.IsError = true;
                newDTC.DateTimeValue = new DateTime(1900, 1, 1);
                return newDTC;
            }
            try
            {
                newDTC.DateTimeValue = DateTime.ParseExact(valueIn.ToString(), dateFormat,
                    CultureInfo.GetCultureInfo(culture));

                newDTC.IsError = false;
            }
            catch
            {
                newDTC.IsError = true;
                newDTC.DateTimeValue = new DateTime(1900, 1, 1);
            }
            return newDTC;
        }

        /// <summary>
        /// Null, empty, non-integer or out-of-range text all give 0, so a failure cannot be told
        /// apart from a real zero.
        /// </summary>
        internal int GetIntValue(object valueIn)
        {
            int intReturn = 0;

            if (valueIn == null)
            {
                intReturn = 0;
                return intReturn;
            }
            try
            {
                intReturn = int.Parse(valueIn.ToString());
            }
            catch
            {
                intReturn = 0;
            }
            return intReturn;
        }

        /// <summary>
        /// Accepts only -32768 through 32767; "40000" overflows and gives 0.
        /// </summary>
        internal short GetShortValue(object valueIn)
        {
            short intReturn = 0;

            if (valueIn == null)
            {
                intReturn = 0;
                return intReturn;
            }
            try
            {
                intReturn = short.Parse(valueIn.ToString());
            }
            catch
            {
                intReturn = 0;
            }
            return intReturn;
        }

        /// <summary>
        /// Behaves exactly like GetShortValue.
        /// </summary>
        internal short GetTinyIntValue(object valueIn)
        {
            short intReturn = 0;

            if (valueIn == null)
            {
                intReturn = 0;
                return intReturn;
            }
            try
            {
                intReturn = (short.Parse(valueIn.ToString()));
            }
            catch
            {
                intReturn = 0;
            }
            return intReturn;
        }

        /// <summary>
        /// Keeps only the characters that char.IsDigit accepts, so "(555) 123-4567" becomes
        /// "5551234567". IsDigit also accepts non-ASCII decimal digits. valueIn must not be null,
        /// because its Length is read directly.
        /// </summary>
        internal string GetRawPhoneNumber(string valueIn)
        {
            string strReturn = null;
            StringBuilder sb = new StringBuilder();
            string tempStr = null;

            strReturn = valueIn;
            for (int i = 0; i <= strReturn.Length - 1; i++)
            {
                tempStr = strReturn[i].ToString();
                if (char.IsDigit(tempStr[0]))
                {
                    sb.Append(tempStr);
                }
            }
            return sb.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal HistoryClearType GetActivityClearType(string valueIn)
        {

            switch (valueIn)
            {
                case ActivityHistoryActions.PendingWithAssociation:
                    return HistoryClearType.Association;
                case ActivityHistoryActions.PendingWithJustPhoneNumbers:
                    return HistoryClearType.PhoneNumbersOnly;
                case ActivityHistoryActions.PendingWithNoAssociation:
                    return HistoryClearType.None;
                default:
                    return HistoryClearType.ToSetType;
            }
        }

        /// <summary>
        /// Null, empty and unparseable input all return Guid.Empty, so a caller cannot tell bad
        /// input from a literal empty GUID.
        /// </summary>
        internal Guid GetGuidFromObject(object valueIn)
        {
            Guid tempGuid;

            if (valueIn == null) return Guid.Empty;

            if (valueIn.ToString() == "") return Guid.Empty;

            try
            {
                tempGuid = Guid.Parse(valueIn.ToString());
            }
            catch
            {
                tempGuid = Guid.Empty;
            }

            return tempGuid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string StripIllegalFieldnameChars(string valuein)
        {
            string strLegalChars = null;
            string strReturn = "";
            int intCounter;

            valuein = valuein.Replace("'", "''");
            strLegalChars = "abcdefghijklmnopqrstuvwxyz0123456789_ ";

            for (intCounter = 0; intCounter <= valuein.Length - 1; intCounter++)
            {
                // Each character is lower-cased only for the lookup; the original character, with
                // its case, is what gets appended.
                if (strLegalChars.IndexOf(valuein.Substring(intCounter, 1).ToLower()) > -1)
                {
                    strReturn = strReturn + valuein.Substring(intCounter, 1);
                }
            }
            return strReturn.Trim();
        }

        #region IDisposable Support

        // Flag: Has Dispose already been called?
        private bool _disposed = false;

        // Instantiate a SafeHandle instance.
        private SafeHandle _safeHandle = new SafeFileHandle(IntPtr.Zero, true);

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            // Always takes the managed path, which disposes the handle.
            Dispose(true);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (_disposed)
                return;
            if (disposing)
            {
                // The handle is disposed only when called with disposing set to true.
                _safeHandle?.Dispose();
            }

            _disposed = true;
        }

        #endregion IDisposable Support
    }
}
