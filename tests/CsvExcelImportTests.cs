using System;
using System.Data;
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

        // Both imports list the destination's columns through SQL (GetAllColumns, SQLStrings.AllColumns)
        // after logging on and before their mapping dialog and rows; no SQL server runs here, so
        // that listing gets no table and each job ends there (GetAllColumns' own path). The tests
        // keep to what the jobs do before it.

        [Fact]
        public void CsvImportThroughTheBuilderWritesItsLogInTheDocumentsFolder()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string pad = TestPad.Make(folder);
            string file = folder + "contacts.csv";
            File.WriteAllText(file, "First,Mail\r\nAnn,ann@example.com\r\n");
            // As the .csv button opens it.
            CsvReader reader = new CsvReader(file);
            reader.Settings.Delimiter = ',';
            // The first log path nests the file's folder under the log root, which can't be made;
            // the import then logs in the Documents folder, overwriting the log of a run before.
            string log = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\CONTACT - CSV Import.log";
            File.Delete(log);

            Record.Exception(() => MainForm.Build(folder, pad, "ImportDataCSV", reader, file));

            Assert.NotEmpty(File.ReadAllLines(log));
        }

        [Fact]
        public void ExcelImportThroughTheBuilderWritesItsLogBesideTheFileFolder()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string pad = TestPad.Make(folder);
            string file = Xlsx(folder, new[] { "First Name", "E-mail" }, new[] { "Ann", "ann@example.com" });

            Record.Exception(() => MainForm.Build(folder, pad, "ImportDataExcel", new DataStreams.Xlsx.XlsxReader(file), file));

            // The log is named after the file's folder: "<folder>.xlsx-CONTACT.log".
            Assert.NotEmpty(File.ReadAllLines(Path.GetDirectoryName(file) + ".xlsx-CONTACT.log"));
        }
    }
}
