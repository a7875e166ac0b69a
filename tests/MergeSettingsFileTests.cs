/*
 * Checks that saving settings over an existing file leaves nothing of the old contents behind. A
 * long record is saved first, then a shorter one to the same path. The reloaded object must carry
 * only the second record's values.
 */
using System.IO;
using EVLEVAN.DataBoss;
using XMLStream;
using Xunit;

namespace DataBoss.Tests
{
    public class MergeSettingsFileTests
    {
        [Fact]
        public void SavingShorterSettingsOverAnOldFileReadsBackTheNewOnes()
        {
            string file = Path.Combine(TestFolder.Make(), "merge.dat");
            IOHelper.SaveData(new MergeData { IsMerge = true, Alias1 = new string('x', 500), MergeType1 = "Exact" }, file);
            IOHelper.SaveData(new MergeData { IsMerge = false, Alias1 = "Company" }, file);

            MergeData read = IOHelper.LoadData(file);

            Assert.Equal("Company", read.Alias1);
            Assert.False(read.IsMerge);
            Assert.Null(read.MergeType1);
            // The file length must match a fresh BinaryFormatter serialization of what was read
            // back. Any leftover bytes from the 500-character alias would make the file longer.
            Assert.Equal(new FileInfo(file).Length, SerializedLength(read));
        }

        private static long SerializedLength(MergeData data)
        {
            using (var ms = new MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, data);
                return ms.Length;
            }
        }
    }
}
