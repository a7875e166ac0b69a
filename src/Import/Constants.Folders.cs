namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// Names under the import folder. The resources import writes its log under this name, after
    /// the import folder's path.
    /// </summary>
    partial class Constants
    {
        internal static class Folders
        {
            internal const string IMPORTED_FOLDER_NAME = "\\Imported";
        }
    }
}
