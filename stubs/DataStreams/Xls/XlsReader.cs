// Stands in for DataStreams (DataStreams.Xls.XlsReader): an .xls (BIFF) workbook, read by
// ExcelDataReader's binary reader.
using DataStreams.Common;
using ExcelDataReader;

namespace DataStreams.Xls
{
    public class XlsReader : SpreadsheetReader
    {
        public XlsReader(string fileName) : base(fileName, ExcelReaderFactory.CreateBinaryReader)
        {
        }
    }
}
