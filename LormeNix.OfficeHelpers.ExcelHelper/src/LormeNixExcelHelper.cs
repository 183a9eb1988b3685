using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace LormeNix.OfficeHelpers.ExcelHelper
{
    /// <summary>
    /// Reads a workbook's worksheets into data tables (through <see cref="ExcelWorkbookImporter"/>)
    /// and writes data tables as the worksheets of a new .xlsx workbook (the admin screens' matrix
    /// and constant exports, part 135), one worksheet a table, named after it.
    /// </summary>
    public sealed class LormeNixExcelHelper : IDisposable
    {
        /// <summary>
        /// The named worksheets, in the order asked for; every worksheet where none are named. Rows
        /// are read as they stand (no header row).
        /// </summary>
        public IEnumerable<DataTable> GetDataTables(string fileName, IEnumerable<string> worksheetNames)
        {
            var importer = new ExcelWorkbookImporter(fileName);
            return worksheetNames == null
                ? importer.GetDataTables(new WorkbookImportOptions())
                : importer.GetDataTables(worksheetNames, new WorksheetImportOptions());
        }

        /// <summary>
        /// Writes the tables, a worksheet each, in their order; with writeColumnHeaders a first row
        /// holds the column names. Numbers are written as numbers, anything else as text.
        /// </summary>
        public void SaveDataTables(string fileName, IEnumerable<DataTable> tables, bool writeColumnHeaders)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if (tables == null)
            {
                throw new ArgumentNullException(nameof(tables));
            }

            using (var document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                var sheets = workbookPart.Workbook.AppendChild(new Sheets());
                uint sheetId = 1;

                foreach (var table in tables)
                {
                    var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    var sheetData = new SheetData();
                    worksheetPart.Worksheet = new Worksheet(sheetData);

                    if (writeColumnHeaders)
                    {
                        sheetData.AppendChild(new Row(table.Columns.Cast<DataColumn>().Select(c => TextCell(c.ColumnName))));
                    }

                    foreach (DataRow dataRow in table.Rows)
                    {
                        sheetData.AppendChild(new Row(dataRow.ItemArray.Select(ValueCell)));
                    }

                    string name = string.IsNullOrWhiteSpace(table.TableName) ? "Sheet" + sheetId.ToString(CultureInfo.InvariantCulture) : table.TableName;
                    sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = sheetId++, Name = name.Length > 31 ? name.Substring(0, 31) : name });
                }

                workbookPart.Workbook.Save();
            }
        }

        public void Dispose()
        {
        }

        private static Cell ValueCell(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return new Cell();
                case byte _:
                case short _:
                case int _:
                case long _:
                case float _:
                case double _:
                case decimal _:
                    return new Cell { DataType = CellValues.Number, CellValue = new CellValue(Convert.ToString(value, CultureInfo.InvariantCulture)) };
                default:
                    return TextCell(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static Cell TextCell(string text)
        {
            return new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(text ?? string.Empty)) };
        }
    }
}
