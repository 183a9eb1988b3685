// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsMenu (DevExpress.XtraGrid.v22.1): which context menus a grid view offers.

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;

        public bool EnableFooterMenu { get; set; } = true;

        public bool EnableGroupPanelMenu { get; set; } = true;

        public bool ShowDateTimeGroupIntervalItems { get; set; } = true;

        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }
}
