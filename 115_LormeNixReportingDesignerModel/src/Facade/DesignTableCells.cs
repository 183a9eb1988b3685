using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    internal class DesignTableCells : ObservableFacadeCollection<DesignTableCell, TableCell>
    {
        private TableCells _rdlTableCells;


        /// <summary>
        /// Initialises a new instance of the ObservableCollection class from the supplied RDL TableCells item
        /// </summary>
        /// <param name="parent">The parent observable item to this instance</param>
        /// <param name="rdlTableCells">The wrapped RD.NET type this instance will contain</param>
        internal DesignTableCells(BaseDesignItem parent, TableCells rdlTableCells)
            : base("TableCells", parent, rdlTableCells.Items)
        {
            _rdlTableCells = rdlTableCells;
        }


        /// <summary>
        /// Implementation of observable collection to create the appropriate item
        /// </summary>
        /// <param name="parent">the parent BaseDesignItem item, which will be the owner of the returned item</param>
        /// <param name="rdlItem">the item that the design-time instance will wrap (if any)</param>
        /// <returns>the created item</returns>
        protected internal override DesignTableCell CreateItem(BaseDesignItem parent, TableCell rdlItem)
        {
            return new DesignTableCell(parent, rdlItem);
        }


        /// <inheritdoc />
        public override void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            // The base restore replaces the cells first, so the row is notified only after its
            // cell collection has changed.
            base.RestoreFromMemento(memento, result);

            // We need the VisualChildren property of the DesignTableRow to 
            // be updated to indicate the visible cells, as this is not otherwise automatically notified
            // in the normal bound collection manner.
            if (DesignParent.TryFindAncestorOrCurrent(out DesignTableRow designTableRow))
            {
                designTableRow.OnNonDesignPropertyChanged("VisualChildren");
            }
        }
    }
}
