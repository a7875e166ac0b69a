// Stands in for DataStreams (DataStreams.Xlsx.XlsxReader): an .xlsx workbook, read by
// ExcelDataReader's Open XML reader.
using DataStreams.Common;
using ExcelDataReader;

namespace DataStreams.Xlsx
{
    public class XlsxReader : SpreadsheetReader
    {
        public XlsxReader(string fileName) : base(fileName, ExcelReaderFactory.CreateOpenXmlReader)
        {
        }
    }
}
