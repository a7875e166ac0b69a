namespace ActCore.ACT_Global
{
    /// <summary>
    /// The delimiter and text qualifier option names that Delimiter.GetDelimiter and
    /// TextQualifier.GetTextQualifer recognise; callers pass these spellings.
    /// </summary>
    internal static class Act_Constants
    {
        internal const string DelimiterComma = "Comma";
        internal const string DelimiterTab = "TAB";
        internal const string DelimiterPipe = "Pipe";

        internal const string QualifierNone = "None";
        internal const string QualifierDoubleQuote = "Double Quote";
        internal const string QualifierSingleQuote = "Single Quote";
        internal const string QualifierBacktickQuote = "Backtick Quote";
    }
}
