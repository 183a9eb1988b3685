/*
 * Plays the same role as the grid contract for the production grid view model, but has no Cleanup
 * member, so callers cannot release the view through this interface.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Shared;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Fusion.Gadgets.Grid.ProductionGrid
{
    public interface IProductionGridGadget : ICustomizationControlPersister
    {
        ProductionGridGadgetViewModel ViewModel { get; set; }

        void EndEdit();

        void CacheCustomizationControlsByEntity();

        void EditableColumn_PreviewMouseLeftButtonDown(UIElement uiElement);

        void ResetGridColumns(List<GridColumn> gridColumns, List<GridSummaryItem> groupSummaries, List<GridSummaryItem> totalSummaries);
    }
}
