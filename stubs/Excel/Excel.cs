// Stand-in for the Excel namespace of ExcelDataReader 2.x, which is not served: only what
// 002_xls2csv/src/Program.cs calls, handing on to ExcelDataReader 3.6.0.
using System;
using System.Data;
using System.IO;

namespace Excel
{
    public interface IExcelDataReader : IDisposable
    {
        bool IsFirstRowAsColumnNames { get; set; }
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateBinaryReader(Stream stream)
        {
            return new DataSetReader(ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(stream));
        }

        public static IExcelDataReader CreateOpenXmlReader(Stream stream)
        {
            return new DataSetReader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(stream));
        }
    }

    /// <summary>
    /// Reads every sheet into one DataTable named after it; with IsFirstRowAsColumnNames the
    /// first row names the columns and is left out of the rows.
    /// </summary>
    internal class DataSetReader : IExcelDataReader
    {
        private readonly ExcelDataReader.IExcelDataReader reader;

        public DataSetReader(ExcelDataReader.IExcelDataReader reader)
        {
            this.reader = reader;
        }

        // Properties
        public bool IsFirstRowAsColumnNames { get; set; }

        // Methods
        public DataSet AsDataSet()
        {
            DataSet dataSet = new DataSet();
            do
            {
                DataTable table = dataSet.Tables.Add(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add();
                }
                bool headerRow = IsFirstRowAsColumnNames;
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.GetValue(i);
                    }
                    if (!headerRow)
                    {
                        table.Rows.Add(values);
                        continue;
                    }
                    headerRow = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        string name = Convert.ToString(values[i]);
                        if (name.Length > 0 && !table.Columns.Contains(name))
                        {
                            table.Columns[i].ColumnName = name;
                        }
                    }
                }
            } while (reader.NextResult());
            return dataSet;
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
