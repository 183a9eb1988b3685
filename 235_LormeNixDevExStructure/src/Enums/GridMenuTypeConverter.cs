/*
 * Extension methods map the grid menu type between DevExpress.XtraGrid.Views.Grid.GridMenuType and
 * the LormeNix enum, pairing Column, Group, Row, Summary and User by name. Each direction returns
 * Column for any value it does not list. The result is therefore always a named member, and the
 * five listed types round-trip unchanged.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Conversion of the devx and LormeNix enum
    /// </summary>
    internal static class GridMenuTypeConverter
    {
        /// <summary>
        /// Each of the five DevExpress menu types has exactly one case returning its LormeNix
        /// namesake.
        /// </summary>
        internal static LormeNixDevExGridMenuType ConvertFromDevExpress(this DevExpress.XtraGrid.Views.Grid.GridMenuType toConvert)
        {
            switch (toConvert)
            {
                case (DevExpress.XtraGrid.Views.Grid.GridMenuType.Column): return LormeNixDevExGridMenuType.Column;
                case (DevExpress.XtraGrid.Views.Grid.GridMenuType.Group): return LormeNixDevExGridMenuType.Group;
                case (DevExpress.XtraGrid.Views.Grid.GridMenuType.Row): return LormeNixDevExGridMenuType.Row;
                case (DevExpress.XtraGrid.Views.Grid.GridMenuType.Summary): return LormeNixDevExGridMenuType.Summary;
                case (DevExpress.XtraGrid.Views.Grid.GridMenuType.User): return LormeNixDevExGridMenuType.User;
            }
            // Column is the fallback, so once converted an unlisted DevExpress menu type cannot be
            // told apart from a real Column menu. Converting back yields DevExpress Column.
            return LormeNixDevExGridMenuType.Column;
        }


        internal static DevExpress.XtraGrid.Views.Grid.GridMenuType ConvertFromLormeNix(this LormeNixDevExGridMenuType toConvert)
        {
            switch (toConvert)
            {
                case (LormeNixDevExGridMenuType.Column): return DevExpress.XtraGrid.Views.Grid.GridMenuType.Column;
                case (LormeNixDevExGridMenuType.Group): return DevExpress.XtraGrid.Views.Grid.GridMenuType.Group;
                case (LormeNixDevExGridMenuType.Row): return DevExpress.XtraGrid.Views.Grid.GridMenuType.Row;
                case (LormeNixDevExGridMenuType.Summary): return DevExpress.XtraGrid.Views.Grid.GridMenuType.Summary;
                case (LormeNixDevExGridMenuType.User): return DevExpress.XtraGrid.Views.Grid.GridMenuType.User;
            }
            // An unrecognised LormeNix menu type reaches DevExpress as Column.
            return DevExpress.XtraGrid.Views.Grid.GridMenuType.Column;
        }
    }
}
