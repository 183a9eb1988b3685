/*
 * Converts a grid view's interaction state, such as editing, scrolling, sizing or a pressed
 * filter-panel button, between the DevExpress GridState and LormeNixDevExGridState. Both switches
 * list the same 19 members in the same alphabetical order. A state converted to the wrapper
 * therefore converts back to the identical GridState. Values outside those cases fall back to
 * CellSelection in both directions, so an unrecognized state is reported as cell selection and
 * looks the same as a real CellSelection. The methods hold no state, so they need no setup and no
 * particular call order.
 */
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Maps grid interaction states between the grid view and the LormeNix wrapper enum member by
    /// member by name, so a member added to either enum needs a case in both methods here.
    /// </summary>
    internal static class GridStateEnumConverter
    {
        /// <summary>
        /// For example, GridState.ColumnSizing returns LormeNixDevExGridState.ColumnSizing. The
        /// switch returns as soon as a case matches, so the order of the cases has no effect on the
        /// result.
        /// </summary>
        internal static LormeNixDevExGridState ConvertFromDevExpress(this GridState toConvert)
        {
            switch (toConvert)
            {
                case GridState.CellSelection:
                    return LormeNixDevExGridState.CellSelection;
                case GridState.ColumnButtonDown:
                    return LormeNixDevExGridState.ColumnButtonDown;
                case GridState.ColumnDown:
                    return LormeNixDevExGridState.ColumnDown;
                case GridState.ColumnDragging:
                    return LormeNixDevExGridState.ColumnDragging;
                case GridState.ColumnFilterDown:
                    return LormeNixDevExGridState.ColumnFilterDown;
                case GridState.ColumnSizing:
                    return LormeNixDevExGridState.ColumnSizing;
                case GridState.Editing:
                    return LormeNixDevExGridState.Editing;
                case GridState.FilterPanelActiveButtonPressed:
                    return LormeNixDevExGridState.FilterPanelActiveButtonPressed;
                case GridState.FilterPanelCloseButtonPressed:
                    return LormeNixDevExGridState.FilterPanelCloseButtonPressed;
                case GridState.FilterPanelCustomizeButtonPressed:
                    return LormeNixDevExGridState.FilterPanelCustomizeButtonPressed;
                case GridState.FilterPanelMRUButtonPressed:
                    return LormeNixDevExGridState.FilterPanelMRUButtonPressed;
                case GridState.FilterPanelTextPressed:
                    return LormeNixDevExGridState.FilterPanelTextPressed;
                case GridState.IncrementalSearch:
                    return LormeNixDevExGridState.IncrementalSearch;
                case GridState.Normal:
                    return LormeNixDevExGridState.Normal;
                case GridState.RowDetailSizing:
                    return LormeNixDevExGridState.RowDetailSizing;
                case GridState.RowSizing:
                    return LormeNixDevExGridState.RowSizing;
                case GridState.Scrolling:
                    return LormeNixDevExGridState.Scrolling;
                case GridState.Selection:
                    return LormeNixDevExGridState.Selection;
                // Unknown is mapped like any other member, so it reaches its wrapper counterpart
                // and does not take the CellSelection fallback below.
                case GridState.Unknown:
                    return LormeNixDevExGridState.Unknown;
            }
            // Reached only for a value that no case names, such as an integer cast to GridState
            // that matches no member. Callers get CellSelection back with no signal that the input
            // was unrecognized.
            return LormeNixDevExGridState.CellSelection;
        }

        /// <summary>
        /// Inverse of ConvertFromDevExpress with the cases in the same order, which lets a reader
        /// check line by line that every member appears in both switches.
        /// </summary>
        internal static GridState ConvertFromLormeNix(this LormeNixDevExGridState toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExGridState.CellSelection:
                    return GridState.CellSelection;
                case LormeNixDevExGridState.ColumnButtonDown:
                    return GridState.ColumnButtonDown;
                case LormeNixDevExGridState.ColumnDown:
                    return GridState.ColumnDown;
                case LormeNixDevExGridState.ColumnDragging:
                    return GridState.ColumnDragging;
                case LormeNixDevExGridState.ColumnFilterDown:
                    return GridState.ColumnFilterDown;
                case LormeNixDevExGridState.ColumnSizing:
                    return GridState.ColumnSizing;
                case LormeNixDevExGridState.Editing:
                    return GridState.Editing;
                case LormeNixDevExGridState.FilterPanelActiveButtonPressed:
                    return GridState.FilterPanelActiveButtonPressed;
                case LormeNixDevExGridState.FilterPanelCloseButtonPressed:
                    return GridState.FilterPanelCloseButtonPressed;
                case LormeNixDevExGridState.FilterPanelCustomizeButtonPressed:
                    return GridState.FilterPanelCustomizeButtonPressed;
                case LormeNixDevExGridState.FilterPanelMRUButtonPressed:
                    return GridState.FilterPanelMRUButtonPressed;
                case LormeNixDevExGridState.FilterPanelTextPressed:
                    return GridState.FilterPanelTextPressed;
                case LormeNixDevExGridState.IncrementalSearch:
                    return GridState.IncrementalSearch;
                case LormeNixDevExGridState.Normal:
                    return GridState.Normal;
                case LormeNixDevExGridState.RowDetailSizing:
                    return GridState.RowDetailSizing;
                case LormeNixDevExGridState.RowSizing:
                    return GridState.RowSizing;
                case LormeNixDevExGridState.Scrolling:
                    return GridState.Scrolling;
                case LormeNixDevExGridState.Selection:
                    return GridState.Selection;
                // The wrapper Unknown returns GridState.Unknown, which keeps Unknown distinct from
                // the fallback.
                case LormeNixDevExGridState.Unknown:
                    return GridState.Unknown;
            }
            // Undefined wrapper values become GridState.CellSelection, mirroring the other
            // direction.
            return GridState.CellSelection;
        }
    }
}
