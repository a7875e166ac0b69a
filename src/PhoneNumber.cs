/*
 * Cleans a raw value into a phone number with an optional extension and writes it into an Act
 * phone field. WritePhoneNumber strips everything but letters and digits through StripChars and
 * splits off a trailing extension. It then fits the digits to the entity's default phone mask
 * through FormattedNumber and sets the field through its phone field descriptor. It returns an
 * empty string on success or when nothing is left after cleaning, and the exception message when
 * the write fails.
 */
using System;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.MutableEntities;
using Act.Framework.Phones;

namespace EVLEVAN.DataBoss
{
    class PhoneNumber
    {
        /// <summary>
        /// VERSION 4.5 MOD: 09/16/2915 Strip Characters In Phone Before Phone Parsing
        /// </summary>
        private static string StripChars(string Raw)
        {

            int i;
            string AlphaNumericOnlyChars = "abcdefghijklmnopqrstuvwxyz0123456789";

            string StrippedString = "";

            for (i = 0; i < Raw.Length; i++)
            {
                // Each character is lower-cased only for the lookup, so letters keep their
                // original case while spaces and punctuation are dropped; for example "(555)
                // 123-4567 Ext. 89" becomes "5551234567Ext89".
                if (AlphaNumericOnlyChars.IndexOf(Raw.Substring(i, 1).ToLower()) > -1)
                {
                    StrippedString = StrippedString + Raw.Substring(i, 1);
                }
            }
            return StrippedString;
        }
        internal static string WritePhoneNumber(ActFramework ACTFM, object entity, string fieldRealName, Object sourceValue)
        {
            int Phone_Ext;
            int indexof_ext;
            string Str_EXT;
            // sourceValue must not be null, since ToString is called on it directly.
            string Temp_Act_Phone = StripChars(sourceValue.ToString());

            if (string.IsNullOrEmpty(Temp_Act_Phone))
            {
                return "";
            }

            Str_EXT = string.Empty;
            // 0 is the extension used when none is parsed.
            Phone_Ext = 0;

            if (Temp_Act_Phone.Contains(";"))
            {
                if (Temp_Act_Phone.Contains("ext"))
                {
                    indexof_ext = Temp_Act_Phone.IndexOf(";");
                    Str_EXT = Temp_Act_Phone.Substring(Temp_Act_Phone.IndexOf("ext") + 1, indexof_ext - 1).Trim();
                    try
                    {
                        Phone_Ext = int.Parse(Str_EXT);
                    }
                    catch
                    {
                        Phone_Ext = 1;
                    }
                    Temp_Act_Phone = Temp_Act_Phone.Substring(indexof_ext).Replace("ext", "").Replace("x", "").Replace("Ext.", "");
                }

                if (Temp_Act_Phone.Contains("Ext."))
                {
                    indexof_ext = Temp_Act_Phone.IndexOf(";");
                    Str_EXT = Temp_Act_Phone.Substring(Temp_Act_Phone.IndexOf(";") + 1, indexof_ext - 1).Trim();
                    try
                    {
                        Phone_Ext = int.Parse(Str_EXT);
                    }
                    catch
                    {
                        Phone_Ext = 1;
                    }
                    Temp_Act_Phone = Temp_Act_Phone.Substring(indexof_ext).Replace("ext", "").Replace("x", "").Replace("Ext.", "");
                }

                Temp_Act_Phone = Temp_Act_Phone.Replace("ext", "").Replace("x", "").Replace("Ext.", "");
            }
            else
            {
                // "ext" or "x" in any case starts the extension, which is cut off the number.
                indexof_ext = Temp_Act_Phone.ToLower().IndexOf("ext") > -1 ? Temp_Act_Phone.ToLower().IndexOf("ext") : Temp_Act_Phone.ToLower().IndexOf("x");
                // Example: "5551234567Ext89" lower-cases to "5551234567ext89", so "ext" is found
                // at index 10; the tail "ext89" loses its marker to give "89", and the number
                // keeps "5551234567". Without "ext", the first "x" marks the cut.
                if (indexof_ext > -1)
                {
                    Str_EXT = Temp_Act_Phone.Substring(indexof_ext).ToLower().Replace("ext", "").Replace("x", "");
                    // If the tail is not a whole number, TryParse leaves Phone_Ext at 0.
                    int.TryParse(Str_EXT, out Phone_Ext);
                    Temp_Act_Phone = Temp_Act_Phone.Substring(0, indexof_ext);
                }
            }

            try
            {
                PhoneNumberFieldDescriptor pnfd = ACTFM.PhoneManager.GetPhoneNumberFieldDescriptor(fieldRealName);

                PhoneManager phoneManager = ACTFM.PhoneManager;

                // The cast requires entity to be a MutableEntity; any other type throws into the
                // catch below, and that message is returned.
                Mask mask = phoneManager.GetDefaultMask((MutableEntity)entity);

                // Passes the masked text and the stripped digits together, along with the mask and
                // the parsed extension.
                Act.Framework.Phones.PhoneNumber PhoneFormatted = new Act.Framework.Phones.PhoneNumber(FormattedNumber(Temp_Act_Phone, mask.MaskText), Temp_Act_Phone, mask, Phone_Ext);
                pnfd.SetValue(entity, PhoneFormatted);

            }
            catch (Exception PhoneWrite)
            {
                string PhoneErrorText;
                // Prefers the inner exception's message when one exists, otherwise the outer one.
                if (PhoneWrite.InnerException != null)
                {
                    PhoneErrorText = PhoneWrite.InnerException.Message;
                }
                else
                {
                    PhoneErrorText = PhoneWrite.Message;
                }

                return PhoneErrorText;
            }

            return "";

        }

        /// <summary>
        /// VERSION 4.0
        /// </summary>
        private static string FormattedNumber(string phonenum, string mask)
        {
            int j = 0;
            string maskNum = string.Empty;

            // Walks the mask, copying each non-# character and filling each # with the next digit
            // while the mask position is below the digit count.
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask.Substring(i, 1) == "#")
                {
                    if (i < phonenum.Length)
                    {
                        maskNum += phonenum.Substring(j, 1);
                        j++;
                    }
                }
                else
                {
                    maskNum += mask.Substring(i, 1);
                }
            }

            //*** Catching Misformatted Numbers Or Left Over Digits ***
            // Append Extra Phone Digits On The End Of Formatted Phone Number 
            if (j < phonenum.Length)
            {
                // Digits not yet placed are appended unformatted. Example: mask "(###) ###-####"
                // with "5551234567": the last four # sit at mask positions 10 to 13, not below 10,
                // so the loop yields "(555) 123-" and this step adds "4567", giving "(555)
                // 123-4567".
                maskNum += phonenum.Substring(j);
            }


            return maskNum;

        }
    }
}
