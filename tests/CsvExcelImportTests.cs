using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Act.Framework;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Packages;
using Xunit;

namespace DataBoss.Tests
{
    /// <summary>
    /// The CSV and Excel contact imports through the Main form's builders (ImportDataCSV,
    /// ImportDataExcel), and the Excel mapping dialog with the package ImportDataExcel builds.
    /// </summary>
    public class CsvExcelImportTests
    {
        /// <summary>A minimal .xlsx (one sheet, inline strings) with the given rows.</summary>
        private static string Xlsx(string folder, params string[][] rows)
        {
            string file = Path.Combine(folder, "contacts.xlsx");
            string Cell(string v) => "<c t=\"inlineStr\"><is><t>" + v + "</t></is></c>";
            string sheet = "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" +
                string.Concat(rows.Select((r, i) => "<row r=\"" + (i + 1) + "\">" + string.Concat(r.Select(Cell)) + "</row>")) + "</sheetData></worksheet>";
            var parts = new[]
            {
                Tuple.Create("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>"),
                Tuple.Create("_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>"),
                Tuple.Create("xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>"),
                Tuple.Create("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>"),
                Tuple.Create("xl/worksheets/sheet1.xml", sheet),
            };
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
                foreach (var part in parts)
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(part.Item1).Open(), new UTF8Encoding(false)))
                        w.Write(part.Item2);
            return file;
        }

        /// <summary>The package ImportDataExcel builds for a spreadsheet, with the map file name Excel.Import sets.</summary>
        private static ImportPackage ExcelPackage(string folder, string pad, string file) => new ImportPackage
        {
            EntityType = RecordType.Contact,
            CSVFileLocation = folder,
            MapFile = ".xlsx",
            SourceDBTag = "",
            SpreadsheetReader = new DataStreams.Xlsx.XlsxReader(file),
            CSVXLS_ImportFilename = file,
            DestUsername = "Chris",
            DestDatabase = pad,
            DestPassword = "",
        };

        [Fact]
        public void ExcelMappingDialogSavesTheMappedGrid()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string pad = TestPad.Make(folder);
            string file = Xlsx(folder, new[] { "First Name", "E-mail", "Shoe size" }, new[] { "Ann", "ann@example.com", "7" });
            ActFramework act = TestPad.LogOn(pad);
            ImportPackage package = ExcelPackage(folder, pad, file);
            package.SpreadsheetReader.Settings.HasHeaders = true;
            package.SpreadsheetReader.CurrentSheet = 0;

            // The dialog maps the columns named like CRM fields; Save writes the map.
            int rows = 0;
            using (new Dialogs(Dialogs.Then(f => rows = Dialogs.AllControls(f).OfType<DataGridView>().Single().Rows.Count, Dialogs.Click("Save"))))
            using (FieldMappingExcel mapping = new FieldMappingExcel(act, package))
                Assert.Equal(DialogResult.OK, mapping.ShowDialog());

            Assert.True(rows >= 3);
            DataTable map;
            using (CsvReader reader = new CsvReader(folder + ".xlsx"))
                map = reader.ReadToEnd();
            Assert.Equal(new[] { "First Name|First Name|First Name", "E-mail|E-mail|email", "Shoe size||" },
                map.Rows.Cast<DataRow>().Select(r => r["$ColumnName"] + "|" + r["$DestinationField"] + "|" + r["$ActField"]));
        }

        [Fact]
        public void ExcelMappingDialogWithoutAMapCreatesAndClearsTheFieldsOfTheRowsItShows()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string pad = TestPad.Make(folder);
            string file = Xlsx(folder, new[] { "First Name", "Shoe size", "Hat size" }, new[] { "Ann", "7", "3" });
            ActFramework act = TestPad.LogOn(pad);
            ImportPackage package = ExcelPackage(folder, pad, file);
            package.SpreadsheetReader.Settings.HasHeaders = true;
            package.SpreadsheetReader.CurrentSheet = 0;

            using (FieldMappingExcel mapping = new FieldMappingExcel(act, package))
            using (Dialogs dialogs = new Dialogs(Enumerable.Repeat(Dialogs.Result(DialogResult.Yes), 4).ToArray()))
            {
                mapping.Show();
                // No map is saved yet: Load Map says so and keeps the grid.
                Dialogs.Click("Load Map")(mapping);
                // Sorted Z to A, the grid shows "Shoe size", "Hat size", then "First Name" (mapped).
                DataGridView grid = Dialogs.AllControls(mapping).OfType<DataGridView>().Single();
                grid.Sort(grid.Columns["$ColumnName"], ListSortDirection.Descending);
                grid.CurrentCell = grid["$ColumnName", 1];
                grid.CurrentCell = grid["$ColumnName", 0];
                Dialogs.Click("Create Selected Field")(mapping);
                Assert.Equal(new[] { "Shoe size" }, act.Contacts.GetContactFieldDescriptors().Select(d => d.DisplayName).Where(n => n.EndsWith(" size")));
                Dialogs.Click("Create ACT!  Fields")(mapping);
                grid.CurrentCell = grid["$ColumnName", 2];
                Dialogs.Click("Clear Mapped Field")(mapping);
                Dialogs.Click("Save Map")(mapping);
                Assert.Equal(4, dialogs.Seen.Count);
            }

            DataTable map;
            using (CsvReader reader = new CsvReader(folder + ".xlsx"))
                map = reader.ReadToEnd();
            Assert.Equal(new[] { "First Name|", "Shoe size|Shoe size", "Hat size|Hat size" },
                map.Rows.Cast<DataRow>().Select(r => r["$ColumnName"] + "|" + r["$DestinationField"]));
        }

        /// <summary>
        /// Both imports log on, read the file's headers into SourceColumns, then list the
        /// destination's columns through SQL (GetAllColumns, SQLStrings.AllColumns); no SQL server
        /// runs here, so that listing gets no table and the job ends in it, called by the import.
        /// </summary>
        private static void AssertEndsAtTheColumnListing(Exception e, string import)
        {
            Assert.IsType<NullReferenceException>(e);
            Assert.Equal(new[] { "GetAllColumns.GetAllACTColumns", import + ".Import" },
                new StackTrace(e).GetFrames().Take(2).Select(f => f.GetMethod().DeclaringType.Name + "." + f.GetMethod().Name));
        }

        [Fact]
        public void CsvImportFromTheButtonSplitsATsvFileAtTabsAndEndsAtTheColumnListing()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string file = folder + "contacts.tsv";
            // Split at tabs the headers are "Name,Title" and "Phone,Name"; split at commas (the
            // reader's default, the .csv choice) "Name" would head two columns and SourceColumns.Add
            // would throw before the listing.
            File.WriteAllText(file, "Name,Title\tPhone,Name\r\nAnn,Boss\t555,Ann\r\n");

            Exception e;
            using (var main = new MainForm(folder, TestPad.Make(folder)))
            using (new Dialogs(MainForm.File(file)))
                e = Record.Exception(() => main.Click("buttonImportFromCSV_Click"));

            AssertEndsAtTheColumnListing(e, "CSV");
            // The import leaves its log open where the listing throws, and every CSV import logs to
            // one file: the abandoned log is collected, so the next CSV import can open it.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void ExcelImportReadsTheFirstRowAsHeadersAndEndsAtTheColumnListing()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string file = Xlsx(folder, new[] { "First Name", "E-mail" }, new[] { "Ann", "ann@example.com" });
            var reader = new DataStreams.Xlsx.XlsxReader(file);
            // However the reader was opened, the job takes the first row as headers.
            reader.Settings.HasHeaders = false;

            Exception e = Record.Exception(() => MainForm.Build(folder, TestPad.Make(folder), "ImportDataExcel", reader, file));

            AssertEndsAtTheColumnListing(e, "Excel");
            Assert.True(reader.Settings.HasHeaders);
            Assert.Equal(new[] { "First Name", "E-mail" }, reader.Headers);
        }

        /// <summary>
        /// A wrong password: each import shows the error, then closes its progress window, and the
        /// Excel import its log (which the test can then open alone).
        /// </summary>
        [Fact]
        public void ASignInThatFailsClosesTheProgressWindowAndTheLog()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string pad = TestPad.Make(folder);
            TestPad.LogOn(pad);
            string xlsx = Xlsx(folder, new[] { "First Name" }, new[] { "Ann" }), csv = folder + "contacts.csv";
            File.WriteAllText(csv, "First Name\r\nAnn\r\n");
            int open = Application.OpenForms.OfType<ProgressForm>().Count();

            using (var main = new MainForm(folder, pad))
            using (var dialogs = new Dialogs(MainForm.OK, MainForm.File(csv), MainForm.OK))
            {
                main.Text("textDestPassword", "wrong");
                main.Call("ImportDataExcel", new DataStreams.Xlsx.XlsxReader(xlsx), xlsx);
                Assert.Equal(open, Application.OpenForms.OfType<ProgressForm>().Count());
                main.Click("buttonImportFromCSV_Click");
                Assert.Equal(open, Application.OpenForms.OfType<ProgressForm>().Count());
                Assert.Equal(3, dialogs.Seen.Count);
            }
            using (File.Open(Path.GetDirectoryName(xlsx) + ".xlsx-CONTACT.log", FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }
    }
}
