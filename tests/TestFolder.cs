using System;
using System.IO;

namespace DataBoss.Tests
{
    /// <summary>A new empty folder under the system temp path.</summary>
    internal static class TestFolder
    {
        public static string Make()
        {
            string dir = Path.Combine(Path.GetTempPath(), "databoss-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
