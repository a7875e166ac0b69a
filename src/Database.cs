using System.IO;

namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// The program's own temp folder: DeleteTempFiles empties it and the Tools tab counts its
    /// files. It lies under the system temp path, so nothing of the user's is touched.
    /// </summary>
    internal static class Database
    {
        /// <summary>Created when missing, so the count and the delete always find it.</summary>
        internal static string CSVTempDirectory =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), AppInfo.ShortAppName)).FullName;

        internal const string CSVWildCardExtension = "*.csv";
    }
}
