// Stand-in for the Excel namespace of the old ExcelDataReader 2 API that CommonMethods calls. It hands
// on to ExcelDataReader 3.6.0's reader and reads every sheet, row 0 included, into a DataTable.
using System;
using System.Data;
using System.IO;
using System.Text;

namespace Excel
{
    public interface IExcelDataReader : IDisposable
    {
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
        {
            // ExcelDataReader 3 asks for code page 1252, which .NET serves only through this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return new OpenXmlReader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));
        }

        class OpenXmlReader : IExcelDataReader
        {
            readonly ExcelDataReader.IExcelDataReader m_reader;

            public OpenXmlReader(ExcelDataReader.IExcelDataReader reader) { m_reader = reader; }

            public DataSet AsDataSet()
            {
                var set = new DataSet();
                do
                {
                    var table = new DataTable(m_reader.Name);
                    for (var i = 0; i < m_reader.FieldCount; i++) table.Columns.Add("Column" + i, typeof(object));
                    while (m_reader.Read())
                    {
                        var row = table.NewRow();
                        for (var i = 0; i < m_reader.FieldCount; i++) row[i] = m_reader.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(row);
                    }
                    set.Tables.Add(table);
                } while (m_reader.NextResult());
                return set;
            }

            public void Dispose() => m_reader.Dispose();
        }
    }
}
