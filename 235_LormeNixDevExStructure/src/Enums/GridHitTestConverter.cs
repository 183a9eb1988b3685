/*
 * Extension methods translate the area reported by a grid hit test between the DevExpress grid
 * enum and the LormeNix enum. Each direction is one switch of thirty-seven name-matched pairs,
 * from CellButton to VScrollBar. Anything unlisted falls back to None, so neither method casts a
 * number across. Both switches list the same members in the same order, which makes them easy to
 * compare when one enum gains a member. The methods share no state and need no call order.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Converts grid hit-test areas between DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest and
    /// LormeNixDevExGridHitTest. Every conversion matches members by name, never by number, so the
    /// two enums may order their members differently.
    /// </summary>
    internal static class GridHitTestConverter
    {
        /// <summary>
        /// Maps the area the grid reports for a hit test to the LormeNix area with the same name.
        /// Each listed DevExpress member has exactly one case, so these areas round-trip through
        /// ConvertFromLormeNix unchanged.
        /// </summary>
        internal static LormeNixDevExGridHitTest ConvertFromDevExpress(this DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest toConvert)
        {
            // C# rejects two case labels with the same constant, so the thirty-seven DevExpress
            // members named below must hold distinct values. If two of them shared a value, this
            // switch would not compile rather than quietly mismap.
            switch (toConvert)
            {
                // Worked case: a hit on CellButton returns LormeNix CellButton whatever number
                // either enum gives it. Reordering the members of one enum changes nothing here.
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.CellButton): return LormeNixDevExGridHitTest.CellButton;
                // The column-header areas Column, ColumnButton, ColumnEdge, ColumnFilterButton and
                // ColumnPanel each have their own case. A new header area added to both enums
                // needs a line here and in ConvertFromLormeNix, or it converts to None.
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Column): return LormeNixDevExGridHitTest.Column;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnButton): return LormeNixDevExGridHitTest.ColumnButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnEdge): return LormeNixDevExGridHitTest.ColumnEdge;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnFilterButton): return LormeNixDevExGridHitTest.ColumnFilterButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnPanel): return LormeNixDevExGridHitTest.ColumnPanel;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.CustomizationForm): return LormeNixDevExGridHitTest.CustomizationForm;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.EmptyRow): return LormeNixDevExGridHitTest.EmptyRow;
                // The six filter-panel areas map one-to-one. A filter-panel area missing from this
                // switch would reach LormeNix code as None, the same as a hit on nothing.
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanel): return LormeNixDevExGridHitTest.FilterPanel;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelActiveButton): return LormeNixDevExGridHitTest.FilterPanelActiveButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelCloseButton): return LormeNixDevExGridHitTest.FilterPanelCloseButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelCustomizeButton): return LormeNixDevExGridHitTest.FilterPanelCustomizeButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelMRUButton): return LormeNixDevExGridHitTest.FilterPanelMRUButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelText): return LormeNixDevExGridHitTest.FilterPanelText;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FixedLeftDiv): return LormeNixDevExGridHitTest.FixedLeftDiv;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FixedRightDiv): return LormeNixDevExGridHitTest.FixedRightDiv;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Footer): return LormeNixDevExGridHitTest.Footer;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.GroupPanel): return LormeNixDevExGridHitTest.GroupPanel;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.GroupPanelColumn): return LormeNixDevExGridHitTest.GroupPanelColumn;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.GroupPanelColumnFilterButton): return LormeNixDevExGridHitTest.GroupPanelColumnFilterButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.HScrollBar): return LormeNixDevExGridHitTest.HScrollBar;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.MasterTabPageHeader): return LormeNixDevExGridHitTest.MasterTabPageHeader;
                // None maps to None, and the fallback after the switch also yields None. A caller
                // therefore cannot tell an unlisted DevExpress area from a hit on nothing.
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.None): return LormeNixDevExGridHitTest.None;
                // The row areas from Row through RowPreview keep separate cases. For example,
                // RowCell and RowIndicator stay distinct after conversion instead of collapsing
                // into Row.
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Row): return LormeNixDevExGridHitTest.Row;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell): return LormeNixDevExGridHitTest.RowCell;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowDetail): return LormeNixDevExGridHitTest.RowDetail;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowDetailEdge): return LormeNixDevExGridHitTest.RowDetailEdge;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowDetailIndicator): return LormeNixDevExGridHitTest.RowDetailIndicator;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowEdge): return LormeNixDevExGridHitTest.RowEdge;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowFooter): return LormeNixDevExGridHitTest.RowFooter;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowGroupButton): return LormeNixDevExGridHitTest.RowGroupButton;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowGroupCell): return LormeNixDevExGridHitTest.RowGroupCell;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowGroupCheckSelector): return LormeNixDevExGridHitTest.RowGroupCheckSelector;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowIndicator): return LormeNixDevExGridHitTest.RowIndicator;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowPreview): return LormeNixDevExGridHitTest.RowPreview;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ViewCaption): return LormeNixDevExGridHitTest.ViewCaption;
                case (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.VScrollBar): return LormeNixDevExGridHitTest.VScrollBar;
            }

            // Fallback for any DevExpress value without a case. An undefined number such as 999
            // matches no label and is returned as None instead of being cast.
            return LormeNixDevExGridHitTest.None;
        }


        /// <summary>
        /// Inverse of ConvertFromDevExpress with the same thirty-seven pairs, so a LormeNix area
        /// sent to DevExpress keeps its name.
        /// </summary>
        internal static DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest ConvertFromLormeNix(this LormeNixDevExGridHitTest toConvert)
        {
            // The LormeNix labels must also be distinct constants, so each of the thirty-seven
            // LormeNix members listed below has its own value and maps to exactly one DevExpress
            // area.
            switch (toConvert)
            {
                // A LormeNix CellButton returns DevExpress CellButton. Converting that result back
                // with ConvertFromDevExpress gives CellButton again, which is the round trip both
                // switches keep.
                case (LormeNixDevExGridHitTest.CellButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.CellButton;
                case (LormeNixDevExGridHitTest.Column): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Column;
                case (LormeNixDevExGridHitTest.ColumnButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnButton;
                case (LormeNixDevExGridHitTest.ColumnEdge): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnEdge;
                case (LormeNixDevExGridHitTest.ColumnFilterButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnFilterButton;
                case (LormeNixDevExGridHitTest.ColumnPanel): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnPanel;
                case (LormeNixDevExGridHitTest.CustomizationForm): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.CustomizationForm;
                case (LormeNixDevExGridHitTest.EmptyRow): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.EmptyRow;
                // These filter-panel cases mirror the ones in ConvertFromDevExpress one by one.
                // Removing any of them would send that area to DevExpress as None.
                case (LormeNixDevExGridHitTest.FilterPanel): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanel;
                case (LormeNixDevExGridHitTest.FilterPanelActiveButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelActiveButton;
                case (LormeNixDevExGridHitTest.FilterPanelCloseButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelCloseButton;
                case (LormeNixDevExGridHitTest.FilterPanelCustomizeButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelCustomizeButton;
                case (LormeNixDevExGridHitTest.FilterPanelMRUButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelMRUButton;
                case (LormeNixDevExGridHitTest.FilterPanelText): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelText;
                case (LormeNixDevExGridHitTest.FixedLeftDiv): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FixedLeftDiv;
                case (LormeNixDevExGridHitTest.FixedRightDiv): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FixedRightDiv;
                case (LormeNixDevExGridHitTest.Footer): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Footer;
                case (LormeNixDevExGridHitTest.GroupPanel): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.GroupPanel;
                case (LormeNixDevExGridHitTest.GroupPanelColumn): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.GroupPanelColumn;
                case (LormeNixDevExGridHitTest.GroupPanelColumnFilterButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.GroupPanelColumnFilterButton;
                // HScrollBar here and VScrollBar at the end of the switch each map to their
                // namesake, so the two scroll bars stay distinguishable in both directions.
                case (LormeNixDevExGridHitTest.HScrollBar): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.HScrollBar;
                case (LormeNixDevExGridHitTest.MasterTabPageHeader): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.MasterTabPageHeader;
                // LormeNix None becomes DevExpress None, the same value the fallback below returns
                // for unknown input.
                case (LormeNixDevExGridHitTest.None): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.None;
                case (LormeNixDevExGridHitTest.Row): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Row;
                case (LormeNixDevExGridHitTest.RowCell): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell;
                case (LormeNixDevExGridHitTest.RowDetail): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowDetail;
                case (LormeNixDevExGridHitTest.RowDetailEdge): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowDetailEdge;
                case (LormeNixDevExGridHitTest.RowDetailIndicator): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowDetailIndicator;
                case (LormeNixDevExGridHitTest.RowEdge): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowEdge;
                case (LormeNixDevExGridHitTest.RowFooter): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowFooter;
                case (LormeNixDevExGridHitTest.RowGroupButton): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowGroupButton;
                case (LormeNixDevExGridHitTest.RowGroupCell): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowGroupCell;
                case (LormeNixDevExGridHitTest.RowGroupCheckSelector): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowGroupCheckSelector;
                case (LormeNixDevExGridHitTest.RowIndicator): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowIndicator;
                case (LormeNixDevExGridHitTest.RowPreview): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowPreview;
                case (LormeNixDevExGridHitTest.ViewCaption): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ViewCaption;
                case (LormeNixDevExGridHitTest.VScrollBar): return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.VScrollBar;
            }

            // Unknown LormeNix areas reach DevExpress as None rather than through a numeric cast,
            // so an undefined value never becomes an arbitrary DevExpress member.
            return DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.None;
        }
    }
}
