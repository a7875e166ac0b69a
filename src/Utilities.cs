namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// Stand-in for the hidden string table of the first commit: Utilities.GetString(n) reads a
    /// string that the first commit hides and does not hold. Nothing is decoded here: it returns
    /// "#" + n, so the same id always gives the same value and never the hidden text.
    /// </summary>
    internal static class Utilities
    {
        internal static string GetString(int n) => "#" + n;
    }
}
