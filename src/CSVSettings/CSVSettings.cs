/*
 * Maps setting strings from the shared constants to the characters a CSV reader needs.
 * Delimiter.GetDelimiter turns a named delimiter into its character, and
 * TextQualifier.GetTextQualifer returns a TextQualifierData that pairs a quote character with a
 * flag saying whether quoting is on.
 */
using System;

namespace EVLEVAN.DataBoss.CSVSettings
{
    class Delimiter
    {
        /// <summary>
        /// Known names map to tab, pipe or comma. Any other input must itself be one character,
        /// since Char.Parse throws FormatException for empty or longer strings and
        /// ArgumentNullException for null.
        /// </summary>
        internal static char GetDelimiter(string delimiter)
        {
            if(delimiter == ActCore.ACT_Global.Act_Constants.DelimiterTab)
            {
                 return Char.Parse("\t");
            } else if(delimiter == ActCore.ACT_Global.Act_Constants.DelimiterPipe)
            {
                return Char.Parse("|");
            } else if (delimiter == ActCore.ACT_Global.Act_Constants.DelimiterComma)
            {
                return Char.Parse(",");
            }

           return Char.Parse(delimiter);
        }
    }

    class TextQualifier
    {
        internal static TextQualifierData GetTextQualifer(string textQualifier)
        {
            TextQualifierData data = new TextQualifierData();

            // With no qualifier the character is still a double quote, so consumers must check
            // UseTextQualifier rather than the character.
            if (textQualifier == ActCore.ACT_Global.Act_Constants.QualifierNone)
            {
                data.TextQualifier = Char.Parse("\"");
                data.UseTextQualifier = false;

            } else if(textQualifier == ActCore.ACT_Global.Act_Constants.QualifierSingleQuote)
            {
                data.TextQualifier = Char.Parse("'");
                data.UseTextQualifier = true;
            } else if(textQualifier == ActCore.ACT_Global.Act_Constants.QualifierBacktickQuote)
            {
                data.TextQualifier = Char.Parse("`");
                data.UseTextQualifier = true;
            } else if (textQualifier == ActCore.ACT_Global.Act_Constants.QualifierDoubleQuote)
            {
                data.TextQualifier = Char.Parse("\"");
                data.UseTextQualifier = true;
            } else
            {
                // Unrecognized or null settings fall back to double-quote qualifying, the same as
                // the double-quote option.
                data.TextQualifier = Char.Parse("\"");
                data.UseTextQualifier = true;
            }

            return data;
        }

    }

    class TextQualifierData
    {
        internal char TextQualifier { get; set; }
        internal bool UseTextQualifier { get; set; }
    }


}
