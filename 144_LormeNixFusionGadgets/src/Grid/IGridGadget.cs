/*
 * Lets the grid view model drive its DevExpress grid view without knowing the control type,
 * including rebuilding columns with their group and total summaries, and inherits customization
 * persistence.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.Interfaces;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Fusion.Gadgets.Grid
{
    public interface IGridGadget : ICustomizationControlPersister
    {
        GridGadgetViewModel ViewModel { get; set; }

        void EndEdit();

        void CacheCustomizationControlsByEntity();

        void EditableColumn_PreviewMouseLeftButtonDown(UIElement uiElement);

        void ResetGridColumns(List<GridColumn> gridColumns, List<GridSummaryItem> groupSummaries, List<GridSummaryItem> totalSummaries);

        void Cleanup();
    }
}
