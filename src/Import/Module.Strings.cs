namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Stand-in for the hidden string table of the first commit: Module.t/u/v/w/y&lt;string&gt;(n)
    /// read strings that the first commit hides and does not hold. Nothing is decoded here: each
    /// method returns "#" + n, so the same id always gives the same value and never the hidden
    /// text.
    /// </summary>
    internal static partial class Module
    {
        internal static T t<T>(int n) => (T)(object)("#" + n);
        internal static T u<T>(int n) => (T)(object)("#" + n);
        internal static T v<T>(int n) => (T)(object)("#" + n);
        internal static T w<T>(int n) => (T)(object)("#" + n);
        internal static T y<T>(int n) => (T)(object)("#" + n);
    }
}
