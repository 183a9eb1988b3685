namespace LormeNix.OfficeHelpers.ExcelHelper
{
    /// <summary>
    /// How a whole workbook is read: the worksheet options, and which worksheets are read.
    /// </summary>
    public class WorkbookImportOptions : WorksheetImportOptions
    {
        /// <summary>
        /// Null reads every worksheet.
        /// </summary>
        public NameFilter WorksheetFilter { get; set; }
    }
}
