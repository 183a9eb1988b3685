using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace LormeNix.OfficeHelpers.ExcelHelper
{
    /// <summary>
    /// Reads the worksheets of an Excel workbook (.xls, .xlsx, .xlsm) into data tables named after
    /// them. A column holding only numbers, only booleans or only dates gets that type; any other
    /// column holds text. An empty cell is DBNull.
    /// </summary>
    public class ExcelWorkbookImporter
    {
        private readonly string _fileName;

        public ExcelWorkbookImporter(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            _fileName = fileName;
        }

        public string FileName => _fileName;

        /// <summary>
        /// The worksheets the filter of the options passes, in workbook order.
        /// </summary>
        public IEnumerable<DataTable> GetDataTables(WorkbookImportOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            return ReadWorksheets(name => options.WorksheetFilter == null || options.WorksheetFilter.Passes(name), options);
        }

        /// <summary>
        /// The named worksheets, in the order asked for; a name the workbook lacks is refused.
        /// </summary>
        public IEnumerable<DataTable> GetDataTables(IEnumerable<string> worksheetNames, WorksheetImportOptions options)
        {
            if (worksheetNames == null)
            {
                throw new ArgumentNullException(nameof(worksheetNames));
            }

            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var names = worksheetNames.ToList();
            var tables = ReadWorksheets(name => names.Contains(name, StringComparer.OrdinalIgnoreCase), options);
            return names.Select(name => tables.FirstOrDefault(t => string.Equals(t.TableName, name, StringComparison.OrdinalIgnoreCase))
                                        ?? throw new ArgumentException($"The workbook '{_fileName}' has no worksheet '{name}'.", nameof(worksheetNames)))
                        .ToList();
        }

        public DataTable GetDataTable(string worksheetName, WorksheetImportOptions options)
        {
            return GetDataTables(new[] { worksheetName }, options).Single();
        }

        private List<DataTable> ReadWorksheets(Func<string, bool> isWanted, WorksheetImportOptions options)
        {
            var tables = new List<DataTable>();
            using (var stream = File.Open(_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    if (isWanted(reader.Name))
                    {
                        tables.Add(ReadWorksheet(reader, options));
                    }
                }
                while (reader.NextResult());
            }

            return tables;
        }

        private static DataTable ReadWorksheet(IExcelDataReader reader, WorksheetImportOptions options)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = reader.GetValue(i);
                }

                rows.Add(row);
            }

            int columnCount = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
            var names = new List<string>();
            for (int i = 0; i < columnCount; i++)
            {
                string header = options.HasColumnHeaders && rows.Count > 0 && i < rows[0].Length ? Convert.ToString(rows[0][i], CultureInfo.InvariantCulture) : null;
                string name = string.IsNullOrWhiteSpace(header) ? "Column" + (i + 1).ToString(CultureInfo.InvariantCulture) : header.Trim();
                // A repeated header gets a number, as the second "Depth" becomes "Depth1".
                string unique = name;
                for (int n = 1; names.Contains(unique, StringComparer.OrdinalIgnoreCase); n++)
                {
                    unique = name + n.ToString(CultureInfo.InvariantCulture);
                }

                names.Add(unique);
            }

            if (options.HasColumnHeaders && rows.Count > 0)
            {
                rows.RemoveAt(0);
            }

            var table = new DataTable(reader.Name) { Locale = CultureInfo.InvariantCulture };
            var kept = Enumerable.Range(0, columnCount).Where(i => options.ColumnFilter == null || options.ColumnFilter.Passes(names[i])).ToList();
            foreach (int i in kept)
            {
                var values = rows.Select(r => i < r.Length ? r[i] : null).Where(v => v != null).ToList();
                Type type = values.Count > 0 && values.All(v => v.GetType() == values[0].GetType())
                            && (values[0] is double || values[0] is bool || values[0] is DateTime) ? values[0].GetType() : typeof(string);
                table.Columns.Add(names[i], type);
            }

            foreach (object[] row in rows)
            {
                var dataRow = table.NewRow();
                for (int c = 0; c < kept.Count; c++)
                {
                    object value = kept[c] < row.Length ? row[kept[c]] : null;
                    dataRow[c] = value == null ? DBNull.Value
                               : table.Columns[c].DataType == typeof(string) ? Convert.ToString(value, CultureInfo.InvariantCulture) : value;
                }

                table.Rows.Add(dataRow);
            }

            return table;
        }
    }
}
