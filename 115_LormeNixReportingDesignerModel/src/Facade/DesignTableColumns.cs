/*
 * Wraps a table's RDL column list in an observable collection whose items are DesignTableColumn
 * facades made by CreateItem.
 */
namespace LormeNix.Reporting.DesignerModel.Facade
{
    using LormeNix.Reporting.ReportEngine.Core;

    /// <summary>
    /// Represents the design information for the collection of columns within a table.
    /// </summary>
    internal class DesignTableColumns : ObservableFacadeCollection<DesignTableColumn, TableColumn>
    {
        private TableColumns _rdlTableColumns;

        /// <summary>
        /// The base collection gets only the Items list, named TableColumns.
        /// </summary>
        internal DesignTableColumns(BaseDesignItem parent, TableColumns rdlTableColumns)
            : base("TableColumns", parent, rdlTableColumns.Items)
        {
            _rdlTableColumns = rdlTableColumns;
        }

        protected internal override DesignTableColumn CreateItem(BaseDesignItem parent, TableColumn rdlItem)
        {
            // The DesignTableColumn constructor fills in any missing FixedWidth, Visibility or
            // DynamicWidth on the RDL item, so wrapping a column can modify the RDL.
            return new DesignTableColumn(parent, rdlItem);
        }
    }
}
