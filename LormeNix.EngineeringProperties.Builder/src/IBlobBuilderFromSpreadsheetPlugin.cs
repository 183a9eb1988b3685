using System.Collections.Generic;
using System.Data;
using LormeNix.OfficeHelpers.ExcelHelper;

namespace LormeNix.EngineeringProperties.Builder.Interfaces
{
    /// <summary>
    /// Builds stored items from the worksheets of a workbook.
    /// </summary>
    public interface IBlobBuilderFromSpreadsheetPlugin<T>
    {
        DataSet GetDataSet(ExcelWorkbookImporter importer);

        IEnumerable<T> CreateItems(ExcelWorkbookImporter importer);
    }
}
