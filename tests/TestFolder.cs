using System;
using System.IO;

namespace DataBoss.Tests
{
    /// <summary>A new empty folder under the system temp path.</summary>
    internal static class TestFolder
    {
        public static string Make()
        {
            string dir = Path.Combine(Path.GetTempPath(), EVLEVAN.DataBoss.AppInfo.ShortAppName + "-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Writes a file of these lines (CRLF) under the folder, making its sub-folders.</summary>
        public static void Write(string folder, string name, params string[] lines)
        {
            string path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, lines.Length == 0 ? "" : string.Join("\r\n", lines) + "\r\n");
        }
    }
}
