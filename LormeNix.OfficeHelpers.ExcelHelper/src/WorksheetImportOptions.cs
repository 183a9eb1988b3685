namespace LormeNix.OfficeHelpers.ExcelHelper
{
    /// <summary>
    /// How a worksheet is read: whether its first row names the columns, and which columns are kept.
    /// </summary>
    public class WorksheetImportOptions
    {
        public bool HasColumnHeaders { get; set; }

        /// <summary>
        /// Null keeps every column.
        /// </summary>
        public NameFilter ColumnFilter { get; set; }
    }
}
