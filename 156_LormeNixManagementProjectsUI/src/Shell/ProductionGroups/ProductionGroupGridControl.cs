/*
 * Skips the grid's default left-button preview handling when a click in a table view lands on the
 * column tagged with SelectionColumnTag. All other clicks, and any view that is not a table view,
 * go to the base grid.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;

namespace LormeNix.Management.Projects.UI.Shell.ProductionGroups
{
    /// <summary>
    /// Custom <see cref="GridControl"/> implementation.
    /// </summary>
    public sealed class ProductionGroupGridControl : GridControl
    {
        /// <summary>
        /// A column is matched by reference equality with its Tag, so it must hold this same
        /// object.
        /// </summary>
        public static readonly object SelectionColumnTag = "SelectionColumn";

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (this.View is TableView tableView)
            {
                TableViewHitInfo hitInfo = tableView.CalcHitInfo(e.OriginalSource as DependencyObject);

                if (hitInfo?.Column?.Tag == SelectionColumnTag)
                {
                    return;
                }
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
