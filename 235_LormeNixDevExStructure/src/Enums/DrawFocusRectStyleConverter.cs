/*
 * Each of the two extension methods is a switch over CellFocus, None, RowFocus and RowFullFocus
 * that returns the member of the same name, so any of those four survives a round trip unchanged.
 * An unmatched value drops to None on either side.
 */
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Maps focus rectangle styles both ways; the wrapper enum is LormeNixDevDrawFocusRectStyle,
    /// without the Ex.
    /// </summary>
    internal static class DrawFocusRectStyleConverter
    {
        /// <summary>
        /// Called as style.ConvertFromDevExpress(). Overload resolution on the receiver type keeps
        /// it apart from the same-named methods of the other converters.
        /// </summary>
        internal static LormeNixDevDrawFocusRectStyle ConvertFromDevExpress(this DrawFocusRectStyle toConvert)
        {
            switch (toConvert)
            {
                case DrawFocusRectStyle.CellFocus:
                    return LormeNixDevDrawFocusRectStyle.CellFocus;
                case DrawFocusRectStyle.None:
                    return LormeNixDevDrawFocusRectStyle.None;
                case DrawFocusRectStyle.RowFocus:
                    return LormeNixDevDrawFocusRectStyle.RowFocus;
                case DrawFocusRectStyle.RowFullFocus:
                    return LormeNixDevDrawFocusRectStyle.RowFullFocus;
            }
            // Fallback for values outside the four cases. None is chosen here, and the other
            // direction makes the same choice.
            return LormeNixDevDrawFocusRectStyle.None;
        }

        internal static DrawFocusRectStyle ConvertFromLormeNix(this LormeNixDevDrawFocusRectStyle toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevDrawFocusRectStyle.CellFocus:
                    return DrawFocusRectStyle.CellFocus;
                case LormeNixDevDrawFocusRectStyle.None:
                    return DrawFocusRectStyle.None;
                case LormeNixDevDrawFocusRectStyle.RowFocus:
                    return DrawFocusRectStyle.RowFocus;
                case LormeNixDevDrawFocusRectStyle.RowFullFocus:
                    return DrawFocusRectStyle.RowFullFocus;
            }
            // Matches the None fallback of ConvertFromDevExpress.
            return DrawFocusRectStyle.None;
        }
    }
}
