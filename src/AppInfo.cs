namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// A class used to hold informational and identifying information about this application.
    /// </summary>
    class AppInfo
    {

        // Full Application Name with Unique Qualifier
        internal static string FullAppName = "DataBoss For ACT!";
        internal static string ShortAppName = "dataBoss4Act";
        internal static string AppYear = "2019";


        // Registry Paths & Keys (or Upgrade Paths or Keys)
        internal static string RegPath = "SOFTWARE\\" + ShortAppName + "\\Nightly Merge CLI\\";
        /// <summary>
        /// Used as a registry path fragment, so it must stay free of backslashes.
        /// </summary>
        internal static string RegPathShort = ShortAppName;
        internal static string HelpName = "dataBoss4Act";

        internal static int minVersion = 1;
        /// <summary>
        /// Together with minVersion this bounds the accepted range, 1 to 22 inclusive.
        /// </summary>
        internal static int maxVersion = 22;
        internal static string Seed = "YOUR-UPDATER-SEED"; // This is the auto-updater security key.
        internal static string Shared = "Software\\EVLEVAN, Inc.\\";
    }
}
