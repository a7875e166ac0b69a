using System.IO;
using DataStreams.Csv;
using EVLEVAN.DataBoss.CSVSettings;
using Xunit;

namespace DataBoss.Tests
{
    public class CsvReadingTests
    {
        [Fact]
        public void GroupCriteriaFileIsReadTabSeparatedWithQuotedFields()
        {
            string file = Write("Group Criteria.csv",
                "GroupName\tCriteria\r\n" +
                "\"Sales, West\"\t\"say \"\"hi\"\"\tthen\r\nstop\"\r\n" +
                "Plain\tx,y\r\n");

            using (CsvReader reader = new CsvReader(file))
            {
                // Set as GroupMembership.cs sets its reader.
                CsvReader.UserSettings settings = reader.Settings;
                settings.Delimiter = Delimiter.GetDelimiter("TAB");
                TextQualifierData qualifier = TextQualifier.GetTextQualifer("TAB");
                settings.TextQualifier = qualifier.TextQualifier;
                settings.UseTextQualifier = qualifier.UseTextQualifier;
                reader.ReadHeaders();

                Assert.True(reader.ReadRecord());
                Assert.Equal(new[] { "Sales, West", "say \"hi\"\tthen\r\nstop" }, reader.Values);
                Assert.True(reader.ReadRecord());
                Assert.Equal("x,y", reader["Criteria"]);
                Assert.False(reader.ReadRecord());
            }
        }

        [Fact]
        public void WithQualifierNoneTheQuotesStayInTheField()
        {
            string file = Write("QC.csv", "QCStatus,ACTMActID\r\n\"done\",7\r\n");

            using (CsvReader reader = new CsvReader(file))
            {
                // Set as Resources.cs sets its reader.
                reader.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
                TextQualifierData qualifier = TextQualifier.GetTextQualifer("None");
                reader.Settings.TextQualifier = qualifier.TextQualifier;
                reader.Settings.UseTextQualifier = qualifier.UseTextQualifier;
                reader.ReadHeaders();

                Assert.True(reader.ReadRecord());
                Assert.Equal(new[] { "\"done\"", "7" }, reader.Values);
            }
        }

        private static string Write(string name, string text)
        {
            string file = Path.Combine(TestFolder.Make(), name);
            File.WriteAllText(file, text);
            return file;
        }
    }
}
