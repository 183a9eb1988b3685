/*
 * Extension methods map a grid row cell state between the DevExpress.XtraGrid.Views.Base enum and
 * the LormeNix enum. Each direction is a switch over the same nine states, matched by name. Any
 * other value, whatever its number, falls back to Default. A value therefore crosses intact only
 * when it equals one listed member exactly.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Converts DevExpress.XtraGrid.Views.Base.GridRowCellState to LormeNixDevExGridRowCellState
    /// and back by member name. Only the nine named states have cases.
    /// </summary>
    internal static class GridRowCellStateEnumConverter
    {
        internal static LormeNixDevExGridRowCellState ConvertFromDevExpress(this DevExpress.XtraGrid.Views.Base.GridRowCellState toConvert)
        {
            // A switch compares whole values. An input that is a bitwise OR of two states, such as
            // Focused with Selected, matches a case only if it equals one of the nine listed
            // members; otherwise it drops to Default.
            switch (toConvert)
            {
                // Default maps to Default here and is also the fallback, so after conversion a
                // real Default and an unmatched value look the same.
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.Default): return LormeNixDevExGridRowCellState.Default;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.Dirty): return LormeNixDevExGridRowCellState.Dirty;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.Even): return LormeNixDevExGridRowCellState.Even;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.Focused): return LormeNixDevExGridRowCellState.Focused;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.FocusedAndGridFocused): return LormeNixDevExGridRowCellState.FocusedAndGridFocused;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.FocusedCell): return LormeNixDevExGridRowCellState.FocusedCell;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.GridFocused): return LormeNixDevExGridRowCellState.GridFocused;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.Odd): return LormeNixDevExGridRowCellState.Odd;
                case (DevExpress.XtraGrid.Views.Base.GridRowCellState.Selected): return LormeNixDevExGridRowCellState.Selected;
            }

            // Unmatched input returns Default rather than a cast of its number, so the result is
            // always one of the nine named LormeNix states.
            return LormeNixDevExGridRowCellState.Default;
        }


        /// <summary>
        /// Inverse mapping with the same nine single-state cases. A combined LormeNix value is not
        /// split into its parts.
        /// </summary>
        internal static DevExpress.XtraGrid.Views.Base.GridRowCellState ConvertFromLormeNix(this LormeNixDevExGridRowCellState toConvert)
        {
            // The nine cases mirror ConvertFromDevExpress pair for pair, so a DevExpress state
            // among the nine survives a trip there and back unchanged.
            switch (toConvert)
            {
                case (LormeNixDevExGridRowCellState.Default): return DevExpress.XtraGrid.Views.Base.GridRowCellState.Default;
                case (LormeNixDevExGridRowCellState.Dirty): return DevExpress.XtraGrid.Views.Base.GridRowCellState.Dirty;
                case (LormeNixDevExGridRowCellState.Even): return DevExpress.XtraGrid.Views.Base.GridRowCellState.Even;
                case (LormeNixDevExGridRowCellState.Focused): return DevExpress.XtraGrid.Views.Base.GridRowCellState.Focused;
                case (LormeNixDevExGridRowCellState.FocusedAndGridFocused): return DevExpress.XtraGrid.Views.Base.GridRowCellState.FocusedAndGridFocused;
                case (LormeNixDevExGridRowCellState.FocusedCell): return DevExpress.XtraGrid.Views.Base.GridRowCellState.FocusedCell;
                case (LormeNixDevExGridRowCellState.GridFocused): return DevExpress.XtraGrid.Views.Base.GridRowCellState.GridFocused;
                case (LormeNixDevExGridRowCellState.Odd): return DevExpress.XtraGrid.Views.Base.GridRowCellState.Odd;
                case (LormeNixDevExGridRowCellState.Selected): return DevExpress.XtraGrid.Views.Base.GridRowCellState.Selected;
            }

            // An unmatched LormeNix state, including any combination, reaches DevExpress as
            // Default.
            return DevExpress.XtraGrid.Views.Base.GridRowCellState.Default;
        }
    }
}
